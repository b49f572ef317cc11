using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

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

		private object lockobkj;

		private List<byte> buffrx;

		private List<classDatarx> listDatarx;

		private int lastNpack;

		private bool isPrimaRx;

		public int GetNrx
		{
			get
			{
				object obj = lockobkj;
				ObjectFlowControl.CheckForSyncLockOnValueType(obj);
				bool lockTaken = false;
				try
				{
					Monitor.Enter(obj, ref lockTaken);
					return listDatarx.Count;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		public void AddRx(byte[] buff)
		{
			try
			{
				string dtms = "";
				object obj = lockobkj;
				ObjectFlowControl.CheckForSyncLockOnValueType(obj);
				bool lockTaken = false;
				try
				{
					Monitor.Enter(obj, ref lockTaken);
					int num = buff.Length - 1;
					for (int i = 0; i <= num; i++)
					{
						buffrx.Add(buff[i]);
					}
					// Runs under the lock, so listDatarx and buffrx never change while GetRx reads
					// them.
					lastNpack = DividiRisposte(ref buffrx, 0, ref dtms);
					// The first reply ever split off is treated as the greeting and dropped once;
					// isPrimaRx never returns to true afterwards.
					if (listDatarx.Count > 0 && isPrimaRx)
					{
						// If one packet holds several replies, only the first is dropped and the
						// rest remain queued.
						listDatarx.RemoveAt(0);
						isPrimaRx = false;
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				// A failure, including a null buff, is shown in a message box and not rethrown to
				// the caller.
				TopMostMessageBox.ShowNoBlock(ex2.Message + "\r\n" + ex2.StackTrace, "ClassBuffTcp.AddRx", MessageBoxButtons.OK);
				ProjectData.ClearProjectError();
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
				object obj = lockobkj;
				ObjectFlowControl.CheckForSyncLockOnValueType(obj);
				bool lockTaken = false;
				try
				{
					Monitor.Enter(obj, ref lockTaken);
					// Nothing is returned until the greeting has been dropped, even if replies are
					// queued.
					if (isPrimaRx)
					{
						result = false;
					}
					else if (listDatarx.Count > 0)
					{
						int num = listDatarx[0].rx.Length;
						// Checks the last 8 bytes of the stored reply against the tail of the
						// prompt marker.
						if (num >= 8 && listDatarx[0].rx[checked(num - 8)] == 10 && listDatarx[0].rx[checked(num - 7)] == 13 && listDatarx[0].rx[checked(num - 6)] == 10 && listDatarx[0].rx[checked(num - 5)] == 77 && listDatarx[0].rx[checked(num - 4)] == 67 && listDatarx[0].rx[checked(num - 3)] == 80 && listDatarx[0].rx[checked(num - 2)] == 73 && listDatarx[0].rx[checked(num - 1)] == 62)
						{
							// Trims the last 8 bytes before converting to text.
							Array.Resize(ref listDatarx[0].rx, checked(unchecked(listDatarx[0].rx.Length) - 8));
							rx = global::LibM5_AES.ClassConvert.BytesToASCII(listDatarx[0].rx);
						}
						else
						{
							// Replies without that tail are returned as already converted, with
							// nothing stripped.
							rx = listDatarx[0].rxStr;
						}
						// Replies are handed out in arrival order, each only once.
						listDatarx.RemoveAt(0);
						result = true;
					}
					else
					{
						result = false;
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				TopMostMessageBox.ShowNoBlock(ex2.Message + "\r\n" + ex2.StackTrace, "ClassBuffTcp.GetRx", MessageBoxButtons.OK);
				ProjectData.ClearProjectError();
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
				int num = 0;
				int num2 = 0;
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Reset();
				stopwatch.Start();
				num2 = offset;
				List<int> list = new List<int>();
				while (num2 <= checked(buffRx.Count - 1))
				{
					byte b = buffRx[num2];
					// A reply ends at a 9-byte prompt marker starting with byte 13; the whole
					// marker must already be buffered, so a marker split across packets is found
					// on a later call, because every call rescans from offset 0.
					if (b == 13 && num2 + 8 <= checked(buffRx.Count - 1) && buffRx[num2 + 1] == 10 && buffRx[num2 + 2] == 13 && buffRx[num2 + 3] == 10 && buffRx[num2 + 4] == 77 && buffRx[num2 + 5] == 67 && buffRx[num2 + 6] == 80 && buffRx[num2 + 7] == 73 && buffRx[num2 + 8] == 62)
					{
						// Stores the index of the marker's last byte. Skipping past the marker
						// means overlapping matches are never counted twice.
						list.Add(num2 + 8);
						num = checked(num + 1);
						num2 = checked(num2 + 8);
					}
					num2 = checked(num2 + 1);
				}
				if (num > 0)
				{
					int num3 = 0;
					int num4 = checked(list.Count - 1);
					for (int i = 0; i <= num4; i = checked(i + 1))
					{
						classDatarx classDatarx = new classDatarx();
						// Each reply keeps its marker: for a marker found at 5, list[i] is 13 and
						// bytes 0..13 (length 14) are copied.
						classDatarx.rx = new byte[checked(list[i] - num3 + 1)];
						Array.Copy(buffRx.ToArray(), num3, classDatarx.rx, 0, checked(list[i] + 1 - num3));
						classDatarx.rxStr = global::LibM5_AES.ClassConvert.BytesToASCII(classDatarx.rx);
						listDatarx.Add(classDatarx);
						num3 = checked(list[i] + 1);
					}
					// Only complete replies are removed; bytes after the last marker stay for the
					// next AddRx.
					buffRx.RemoveRange(0, num3);
				}
				stopwatch.Stop();
				TimeSpan elapsed = stopwatch.Elapsed;
				dtms = Strings.Format(elapsed.TotalMilliseconds, "0.000") + " ms";
				result = num;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				TopMostMessageBox.ShowNoBlock(ex2.Message + "\r\n" + ex2.StackTrace, "ClassBuffTcp.DividiRisposte", MessageBoxButtons.OK);
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public ClassBuffTcp()
		{
			// The lock object must exist before any other member is used, since every public
			// member locks on it.
			lockobkj = RuntimeHelpers.GetObjectValue(new object());
			buffrx = new List<byte>();
			listDatarx = new List<classDatarx>();
			lastNpack = 0;
			isPrimaRx = true;
			try
			{
				object obj = lockobkj;
				ObjectFlowControl.CheckForSyncLockOnValueType(obj);
				bool lockTaken = false;
				try
				{
					Monitor.Enter(obj, ref lockTaken);
					buffrx.Clear();
					listDatarx.Clear();
					isPrimaRx = true;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				TopMostMessageBox.ShowNoBlock(ex2.Message + "\r\n" + ex2.StackTrace, "ClassBuffTcp.New", MessageBoxButtons.OK);
				ProjectData.ClearProjectError();
			}
		}
	}
}
