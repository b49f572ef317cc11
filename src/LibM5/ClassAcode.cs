using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace LibM5
{
	public class ClassAcode
	{
		static string _lastPwd = "";
		public static string Pwd
		{
			get
			{
				return _lastPwd;
			}

			set
			{
				_lastPwd = value;
			}
		}

		public static int LastAccessLevel = 0;
		/// <summary>
		/// Prepends "ACODE=&lt;Pwd&gt;;" once, at the very start, when any split command has an
		/// access level other than empty, "0" or "All" and Pwd is not "0". The string is left as is
		/// if ACODE= is already present in any case, Pwd is blank or no list is loaded.
		/// </summary>
		public static string AccodaPwdIfNoL0(string cmd)
		{
			//viene aggiunto l'acode al comando se almeno un comando della stringa ne necessita

			try
			{
				if ((cmd.ToUpper().IndexOf("ACODE=") < 0) && Pwd.Trim() != "" && ClassFlist.lastFlist != null)
				{
					string ris = "";
					bool findAcodeToInsert = false;

					List<string> MyCmd = ClassSplitRenrorix.SplitCmd(cmd);

					//controllo se ogni comandopresente nella stringa necessita  dell'acode
					int i;
					var loopTo = MyCmd.Count - 1;
					for (i = 0; i <= loopTo; i++)
					{
						ris = ClassFlist.DataRENRORIX.GetCmdAccessLevel(MyCmd[i], ClassFlist.lastFlist.sortList);
						if ((ris ?? "") != ("") && (ris ?? "") != ("0") && (ris ?? "") != ("All") && (Pwd ?? "") != ("0"))
						{
							findAcodeToInsert = true;
							break;
						}
					}

					if (findAcodeToInsert == true)
					{
						//viene inserito l'acode nel primo comando che lo necessita
						cmd = "ACODE=" + Pwd + ";" + cmd;
					}
				}
				return cmd;
			}
			catch (Exception ex)
			{

			}


			return null;
		}

		public static string MascheraAcode(string tx)
		{
			// viene mascherato l'acode nella stringa di testo


			try
			{
				int i = 0, i_index = -1;
				string t = tx;
				// Each digit after every ACODE= becomes '*' up to the first non-digit, so
				// "ACODE=1234;X" becomes "ACODE=****;X" with the same length.
				for (i = 0; i <= t.Length - 1; i++)
				{

					i_index = t.ToUpper().IndexOf("ACODE=", i);
					if (i_index >= 0)
					{

						i = i_index + "ACODE=".Length;
						while (i <= t.Length - 1 && char.IsDigit(t[i]))
						{
							t = t.Remove(i, 1);
							t = t.Insert(i, "*");
							i += 1;
						}

					}

				}

				return t;
			}
			catch (Exception ex)
			{

			}
			return null;


		}
		public static string TogliCommento(string cmd)
		{
			// viene tolto il comento ad una stinga
			try
			{
				int i = -1;


				// Cuts at the first ':' anywhere, so a ":'...'" comment and everything after it
				// are dropped.
				i = cmd.IndexOf(':');
				if (i >= 0)
				{
					cmd = cmd.Substring(0, i);
				}
				return cmd;
			}
			catch (Exception ex)
			{
			}

			return null; // il comando non viene eseguito nella questo caso
		}
		public static string AccodaPwdAlways(string cmd)
		{
			//serve per abbellimento LOG
			try
			{
				// This check ignores access levels and the loaded list.
				if ((cmd.ToUpper().IndexOf("ACODE=") < 0) && Pwd.Trim() != "")
				{
					cmd = "ACODE=" + Pwd + ";" + cmd;

				}
				return cmd;
			}
			catch (Exception ex)
			{

			}


			return null;
		}

		public static string  TogliRxOkAcode(string tx, string rx)
		{
			// serve per abbellimentoLog

			 //1,0:OK; se il comando contiene l'acode non viene considerata la risposta

			 
			 try
				{
					if (tx.Trim().ToUpper().IndexOf("ACODE=") >= 0 && rx != null && rx.Trim() != "")
					{
						rx = rx.Trim();

						// Drops the reply to the leading ACODE command, so "1,0:OK;2,0:OK;"
						// becomes "2,0:OK;".
						if (rx.ToUpper().StartsWith("1,0:OK;"))
						{
							rx = rx.Substring("1,0:OK;".Length);
						}

					}

					return rx;
				}
				catch (Exception ex)
				{

				}

			 
			 return null;
		}
	}
}
