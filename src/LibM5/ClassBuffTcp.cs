/*
 * Reassembles a TCP byte stream into complete responses, each ending in a fixed nine-byte
 * terminator sequence. AddRx appends incoming bytes under a shared lock and calls DividiRisposte,
 * which cuts every finished response off the front of the pending buffer and queues it. Any
 * incomplete tail is left for the next chunk. The first queued response is dropped, and GetRx
 * returns nothing until that has happened. After that, GetRx hands out queued responses as text,
 * oldest first, and errors are shown in a non-blocking message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace LibM5
{
	public class ClassBuffTcp
	{
		public class classDatarx
		{
			public byte[] rx;

			public string rxStr;

			public classDatarx()
			{
				rxStr = "";
			}
		}

		/// <summary>
		/// Guards buffrx, listDatarx and isPrimaRx, which AddRx, GetRx and GetNrx all touch.
		/// </summary>
		private object lockObj;

		private List<byte> buffrx;

		private List<classDatarx> listDatarx;

		/// <summary>
		/// Count of responses split off by the most recent AddRx call.
		/// </summary>
		private int lastNpack;

		/// <summary>
		/// Stays true until the first complete response has been queued and discarded by AddRx.
		/// </summary>
		private bool isPrimaRx;

		public int GetNrx
		{
			get
			{
				lock (lockObj)
				{
					return listDatarx.Count;
				}
			}
		}

		public void AddRx(byte[] buff)
		{
			try
			{
				string dtms = "";
				lock (lockObj)
				{
					for (int i = 0; i < buff.Length; i++)
					{
						buffrx.Add(buff[i]);
					}
					// The whole pending buffer is rescanned from index 0, so a terminator split
					// across two chunks is found once its last byte arrives.
					lastNpack = DividiRisposte(ref buffrx, 0, ref dtms);
					// Only one response is discarded here, even if this chunk completed several.
					if (listDatarx.Count > 0 && isPrimaRx)
					{
						listDatarx.RemoveAt(0);
						isPrimaRx = false;
					}
				}
			}
			catch (Exception ex)
			{
				TopMostMessageBox.ShowNoBlock(ex.Message + "\r\n" + ex.StackTrace, "ClassBuffTcp.AddRx", MessageBoxButtons.OK);
			}
		}

		public bool GetRx(ref string rx)
		{
			bool result = false;
			Stopwatch stopwatch = new Stopwatch();
			try
			{
				stopwatch.Reset();
				stopwatch.Start();
				lock (lockObj)
				{
					if (isPrimaRx)
					{
						result = false;
					}
					else if (listDatarx.Count > 0)
					{
						int len = listDatarx[0].rx.Length;
						// If the last eight bytes match the tail of the terminator, they are cut
						// off and the rest is converted; otherwise the text built at split time is
						// returned.
						if (len >= 8 && listDatarx[0].rx[checked(len - 8)] == 10 && listDatarx[0].rx[checked(len - 7)] == 13 && listDatarx[0].rx[checked(len - 6)] == 10 && listDatarx[0].rx[checked(len - 5)] == 77 && listDatarx[0].rx[checked(len - 4)] == 67 && listDatarx[0].rx[checked(len - 3)] == 80 && listDatarx[0].rx[checked(len - 2)] == 73 && listDatarx[0].rx[checked(len - 1)] == 62)
						{
							Array.Resize(ref listDatarx[0].rx, checked(listDatarx[0].rx.Length - 8));
							rx = global::LibM5_AES.ClassConvert.BytesToASCII(listDatarx[0].rx);
						}
						else
						{
							rx = listDatarx[0].rxStr;
						}
						listDatarx.RemoveAt(0);
						result = true;
					}
					else
					{
						result = false;
					}
				}
			}
			catch (Exception ex)
			{
				TopMostMessageBox.ShowNoBlock(ex.Message + "\r\n" + ex.StackTrace, "ClassBuffTcp.GetRx", MessageBoxButtons.OK);
			}
			finally
			{
				stopwatch.Stop();
			}
			return result;
		}

		private int DividiRisposte(ref List<byte> buffRx, int offset, ref string dtms)
		{
			int result = 0;
			try
			{
				int nRisposte = 0;
				int idx = 0;
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Reset();
				stopwatch.Start();
				idx = offset;
				List<int> list = new List<int>();
				while (idx <= checked(buffRx.Count - 1))
				{
					byte b = buffRx[idx];
					// On a match at idx, idx + 8 is the last terminator byte; jumping there keeps
					// the scan from matching inside the same terminator again.
					if (b == 13 && idx + 8 <= checked(buffRx.Count - 1) && buffRx[idx + 1] == 10 && buffRx[idx + 2] == 13 && buffRx[idx + 3] == 10 && buffRx[idx + 4] == 77 && buffRx[idx + 5] == 67 && buffRx[idx + 6] == 80 && buffRx[idx + 7] == 73 && buffRx[idx + 8] == 62)
					{
						list.Add(idx + 8);
						nRisposte = checked(nRisposte + 1);
						idx = checked(idx + 8);
					}
					idx = checked(idx + 1);
				}
				if (nRisposte > 0)
				{
					int inizio = 0;
					for (int i = 0; i < list.Count; i = checked(i + 1))
					{
						classDatarx classDatarx = new classDatarx();
						// Each slice runs from inizio through the recorded end, inclusive. For
						// example, three payload bytes plus the terminator give a match at 3 and
						// an end at 11, so the slice is 12 bytes long and inizio becomes 12.
						classDatarx.rx = new byte[checked(list[i] - inizio + 1)];
						Array.Copy(buffRx.ToArray(), inizio, classDatarx.rx, 0, checked(list[i] + 1 - inizio));
						classDatarx.rxStr = global::LibM5_AES.ClassConvert.BytesToASCII(classDatarx.rx);
						listDatarx.Add(classDatarx);
						inizio = checked(list[i] + 1);
					}
					// Only the consumed prefix is removed, so bytes after the last terminator wait
					// for more data.
					buffRx.RemoveRange(0, inizio);
				}
				stopwatch.Stop();
				TimeSpan elapsed = stopwatch.Elapsed;
				dtms = Strings.Format(elapsed.TotalMilliseconds, "0.000") + " ms";
				result = nRisposte;
			}
			catch (Exception ex)
			{
				// On failure the method returns 0, and any responses already queued in the loop
				// stay queued.
				TopMostMessageBox.ShowNoBlock(ex.Message + "\r\n" + ex.StackTrace, "ClassBuffTcp.DividiRisposte", MessageBoxButtons.OK);
			}
			return result;
		}

		public ClassBuffTcp()
		{
			lockObj = new object();
			buffrx = new List<byte>();
			listDatarx = new List<classDatarx>();
			lastNpack = 0;
			isPrimaRx = true;
			try
			{
				lock (lockObj)
				{
					buffrx.Clear();
					listDatarx.Clear();
					isPrimaRx = true;
				}
			}
			catch (Exception ex)
			{
				TopMostMessageBox.ShowNoBlock(ex.Message + "\r\n" + ex.StackTrace, "ClassBuffTcp.New", MessageBoxButtons.OK);
			}
		}
	}
}
