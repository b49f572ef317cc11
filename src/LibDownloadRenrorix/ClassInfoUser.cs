/*
 * Builds a plain-text report of the current user, local and external addresses, machine name, OS
 * and time, and through ref parameters hands back a year, a month and a timestamped file name.
 * Info calls LocalIPAddress, getExternalIp and Get32or64bit. Each helper catches its own
 * exceptions and returns an empty string (null for the bit width), so one failed lookup does not
 * abort the report. The network helpers return "" at once when no network is available.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Management;

using System.Net.NetworkInformation;
using System.Net.Configuration;
using System.Net.Mail;
using Microsoft.VisualBasic;


namespace LibDownloadRenrorix
{
	public class ClassInfoUser
	{
		public ClassInfoUser()
		{
		}
		/// <summary>
		/// Returns null on any exception. The ref parameters are assigned only at the end, so a
		/// failure before that point leaves them as they were passed in.
		/// </summary>
		public static string Info(ref string nomefile, ref string anno, ref string mese)
		{
			try
			{
				var ext_ip = "";
				var Info = "User: ";

				if (ClassUser.IsAdministrator() == true)
				{
					Info += ClassUser.GetName() + " (Administrator)\r\n";
				}
				else
				{
					Info += ClassUser.GetName() + " (not Administrator)\r\n";
				}
				Info += "Ip local: " + LocalIPAddress() + "\r\n";
				ext_ip = getExternalIp();
				Info += "Ip external: " + ext_ip + "\r\n";
				Info += "Pc: " + My.MyProject.Computer.Name + "\r\n";

				Info += "Os: " + My.MyProject.Computer.Info.OSFullName + " " + Get32or64bit() + ", " + My.MyProject.Computer.Info.OSPlatform + "\r\n";
				Info += "Ver.: " + My.MyProject.Computer.Info.OSVersion + ", " + My.MyProject.Computer.Info.InstalledUICulture.EnglishName + "\r\n";
				// The "x" placeholder is set only after the report line is written, so the report
				// shows an empty external address while the file name becomes Renrorix_x_....
				if (ext_ip == "")
				{
					//no external ip, e.g. no connection at the moment
					ext_ip = "x";
				}
				// A single UtcNow reading feeds the local-time line, anno, mese and the file name,
				// so they all agree. The name parts are UTC, while the report line shows local
				// time.
				var datetime = DateTime.UtcNow;
				Info += "Local time: " + datetime.ToLocalTime() + "\r\n";
				Info += "TimeZone: " + System.TimeZone.CurrentTimeZone.StandardName + "\r\n";

				anno = Strings.Format(datetime.Year, "0000");
				mese = Strings.Format(datetime.Month, "00");

				// Pattern Renrorix_<ip>_yyyy_MM_dd_HH_mm_ss_fff.txt. Zero padding keeps the names in
				// time order when they are sorted as text.
				nomefile = "Renrorix_" + ext_ip + "_" + Strings.Format(datetime.Year, "0000") + "_" + Strings.Format(datetime.Month, "00") + "_" + Strings.Format(datetime.Day, "00") + "_" + Strings.Format(datetime.Hour, "00") + "_" + Strings.Format(datetime.Minute, "00") + "_" + Strings.Format(datetime.Second, "00") + "_" + Strings.Format(datetime.Millisecond, "000") + ".txt";

				return Info;
			}
			catch (Exception ex)
			{
			}

			return null;
		}


		public static string getExternalIp()
		{
			try
			{
				if (NetworkInterface.GetIsNetworkAvailable() == false)
				{
					return "";
				}
				using (var client = new WebClient())
				{
					string StringReceived = "";
					// Newlines are stripped so the address fits on one report line and inside a
					// file name.
					StringReceived = client.DownloadString("http://ipinfo.io/ip");
					StringReceived = StringReceived.Replace("\r\n", "");
					StringReceived = StringReceived.Replace("\r", "");
					StringReceived = StringReceived.Replace("\n", "");
					return StringReceived;
				}
			}
			catch (Exception ex)
			{

				return "";
			}
		}
		public static string GetCountry()
		{
			//a country code is retrieved by ip address
			try
			{
				if (NetworkInterface.GetIsNetworkAvailable() == false)
				{
					return "";
				}

				// Without an ip argument the service looks up the address the request comes from.
				using (var client = new WebClient())
				{
					// The raw response body is returned without parsing.
					var country = client.DownloadString("http://api.hostip.info/get_html.php?position=true");

					return country;
				}
			}
			catch (Exception ex)
			{


			}
			return "";

		}


		private static string LocalIPAddress()
		{
			try
			{
				if (NetworkInterface.GetIsNetworkAvailable() == false)
				{
					return "";
				}
				var host = Dns.GetHostEntry(Dns.GetHostName());
				string IP = "";
				if (host != null)
				{
					if (host.AddressList != null)
					{
						// All host addresses are joined with ";", and the trailing separator is
						// trimmed afterwards: "A;B;" becomes "A;B".
						for (int i = 0, loopTo = host.AddressList.Length - 1; i <= loopTo; i++)
							IP += host.AddressList[i].ToString() + ";";
					}
				}
				IP = IP.TrimEnd(';');
				return IP;
			}
			catch (Exception ex)
			{

			}
			return "";
		}

		public static bool IsConnectedToInternet()
		{
			bool returnValue = false;
			try
			{
				returnValue = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
			}
			catch (Exception ex)
			{

			}
			return returnValue;
		}
		public static string Get32or64bit()
		{
			try
			{
				// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, giving "32 bit" or
				// "64 bit". This reflects the process, not the OS.
				int bits = checked(IntPtr.Size * 8);
				string ret = bits.ToString();
				ret = ret + " bit";
				return ret;
			}
			catch (Exception ex)
			{


			}
			return null;

		}
	}
}
