/*
 * Transfers files between the PC and a connected device over TCP port 10021, and coordinates each
 * transfer with text commands sent through M5Dut. A download starts in StartDownloadFiles, which
 * queues thDownloadSingle or thDownloadMulti on the thread pool. Each asks the device with
 * waitDownloadready until it reports a byte count, then DownloadFile streams the bytes into a temp
 * file and DeleteOldFileRenameFile moves or appends that file to its destination. An upload starts
 * in StartUpLoadFile, which checks for an "FT UPLOAD READY" reply and runs thUpload; thUpload
 * starts a status monitor and streams the file with UploadFile. The threads share flags: _exitTh
 * stops every loop, _exitThMonitorMulti ends the multi-file monitor, and _IsThMonitorOn lets
 * waitThmonitorMulti wait for a monitor to finish.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using Microsoft.VisualBasic;
using Libm5Pad;
using System.Windows.Forms;
using LibM5;
using System.Diagnostics;
using System.Threading;

namespace LibM5
{
	/// <summary>
	/// Sockets, stop flags and button references are instance fields, so one instance carries the
	/// state of one transfer at a time, and each new start overwrites the previous references.
	/// </summary>
	public class ClassUpDownLoad
	{
		/// <summary>
		/// Connect timeout in milliseconds passed to TimeOutSocket.SocketConnect. The constructor
		/// sets it to 20000, and nothing else in this class changes it.
		/// </summary>
		private int timeoutSocketms;

		// il mio client chiama il server per fare udownload
		private const int UpDownLoadPort = 10021;
		/// <summary>
		/// Kept as a field rather than a local so the catch block in DownloadFile can still shut
		/// down the connection that was open when the error occurred.
		/// </summary>
		private System.Net.Sockets.Socket DownloadSocket;
		/// <summary>
		/// Replaced by each call to UploadFileSendFile or UploadFileSocket. UploadFile uses its own
		/// TcpClient instead.
		/// </summary>
		private System.Net.Sockets.Socket UploadSocket;
		private System.Windows.Forms.Form _formMain;
		private ClassM5Dut M5Dut;
		/// <summary>
		/// Shared stop request, read by the download, upload, wait and monitor loops.
		/// StopDownloadFile sets it, and each start path clears it before its own loops begin.
		/// </summary>
		private bool _exitTh;
		/// <summary>
		/// When true, thmonitorMulti leaves its loop after its current status poll. The download
		/// threads set it in their finally blocks and in waitThmonitorMulti.
		/// </summary>
		private bool _exitThMonitorMulti;
		/// <summary>
		/// Pause between status polls in both monitors. Each cycle takes 500 ms plus the time
		/// SendAsyncWait needs for its reply.
		/// </summary>
		private const int dtMonitorms = 500;

		/// <summary>
		/// The add and remove accessors combine handlers into, and remove them from, the private
		/// DownloadFinishEvent delegate field.
		/// </summary>
		public event DownloadFinishEventHandler DownloadFinish {
			add { DownloadFinishEvent = (DownloadFinishEventHandler)Delegate.Combine(DownloadFinishEvent, value); }
			remove { DownloadFinishEvent = (DownloadFinishEventHandler)Delegate.Remove(DownloadFinishEvent, value); }
		}

		public delegate void DownloadFinishEventHandler();

		private DownloadFinishEventHandler DownloadFinishEvent;

		/// <summary>
		/// Follows the same pattern as DownloadFinish, backed by UploadFinishEvent.
		/// </summary>
		public event UploadFinishEventHandler UploadFinish {
			add { UploadFinishEvent = (UploadFinishEventHandler)Delegate.Combine(UploadFinishEvent, value); }
			remove { UploadFinishEvent = (UploadFinishEventHandler)Delegate.Remove(UploadFinishEvent, value); }
		}

		public delegate void UploadFinishEventHandler();

		private UploadFinishEventHandler UploadFinishEvent;
		/// <summary>
		/// These four references are set by StartUpLoadFile or by the download thread entry points.
		/// The finally blocks re-enable whichever buttons the latest start call supplied.
		/// </summary>
		private Button btnStartDownload;
		private Button btnStartUpload;
		private Button btnSelectDownload;
		private Button btnStopDwn;
		/// <summary>
		/// Supplies the command list, the source list and the destination list that thDownloadMulti
		/// walks with one shared index, plus the name builders used by thDownloadSingle.
		/// </summary>
		public ClassJobFile JobFile;
		/// <summary>
		/// Returns the same path on every call: "filedownload.dwn" in a temp folder under the
		/// directory from CreaDirAppdataRenrorix, creating that folder when it is missing. Because
		/// the name never changes, each download overwrites the last one. On an error it shows a
		/// message box and returns an empty string.
		/// </summary>
		private string TempFile()
		{
			string temppath = "";
			string tempFile = "";

			try {
				temppath = LibM5.My.MyProject.Computer.FileSystem.CombinePath(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "temp\\");

				if (!LibM5.My.MyProject.Computer.FileSystem.DirectoryExists(temppath)) {
					LibM5.My.MyProject.Computer.FileSystem.CreateDirectory(temppath);
				}
				// temppath ends with a backslash, so plain concatenation puts the file inside the
				// folder.
				tempFile = temppath + "filedownload.dwn";
			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.TempFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return tempFile;
		}

		/// <summary>
		/// Only raises _exitTh and greys out the stop button. Running loops react at their next
		/// check: within about 100 ms in DownloadFile's wait, 50 ms in waitDownloadready, and one
		/// chunk in UploadFile. Any exception is swallowed.
		/// </summary>
		public void StopDownloadFile()
		{
			try {
				Safe.Control.Enabled(false, btnStopDwn);
				_exitTh = true;
			} catch (Exception ex) {
			}
		}

		/// <summary>
		/// Returns true when the file name without its extension has at most 8 characters. For
		/// example, "ABCDEFGH.TXT" gives 8 and returns true, while "ABCDEFGHI.TXT" gives 9 and
		/// returns false. Any exception leaves the result false.
		/// </summary>
		public bool ControllaNomefile8(string nf)
		{
			bool functionReturnValue = false;
			try {
				string f = "";
				f = Path.GetFileNameWithoutExtension(nf);
				if (f.Length > 8) {
					functionReturnValue = false;
				} else {
					functionReturnValue = true;
				}

			} catch (Exception ex) {
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Returns true as soon as an upload has been started, not when it completes. The command
		/// sent is "FRCVE=" followed by the file name, and the transfer starts only if the reply
		/// contains "FT UPLOAD READY" and the file is not empty. OtherThread chooses between a new
		/// background thread and running thUpload on the caller's thread. lblNbyteAvalable is
		/// accepted but not read.
		/// </summary>
		public bool StartUpLoadFile(string Nomefile, SPB.SmoothProgressBar progBar, Label lblProgBar, LibCtrl.ClassLedCircle ledCmdAsync, Button btnStartUpload, Button btnStartDownload, Button btnStopDwn, Button btnSelectDownload, bool OtherThread, Label lblNbyteAvalable)
		{
			bool functionReturnValue = false;
			try {
				string strAnswerAsync = "";
				bool MCPIOk = false;
				string answer = "";
				// Only the name part of the path goes into the command; the folder is left out.
				string cmdRenrorix = "FRCVE=" + LibM5.My.MyProject.Computer.FileSystem.GetName(Nomefile);
				this.btnStartUpload = btnStartUpload;
				this.btnStartDownload = btnStartDownload;
				this.btnSelectDownload = btnSelectDownload;
				this.btnStopDwn = btnStopDwn;
				// Both early returns come before any button is disabled, so a rejected request
				// leaves the UI as it was.
				if (!M5Dut.RasDut.IsConnected) {
					ledCmdAsync.Stato = true;
					ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
					ledCmdAsync.Caption = "Not connected!";
					functionReturnValue = false;

					return functionReturnValue;
				}
				if (!ControllaNomefile8(Nomefile)) {
					ledCmdAsync.Stato = true;
					ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
					ledCmdAsync.Caption = "File name length error!";
					TopMostMessageBox.ShowNoBlock("File name length error!" + "\r\n" + "Max 8 char!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);

					functionReturnValue = false;

					return functionReturnValue;
				}

				// Cleared before any loop runs, so a stop requested during an earlier transfer
				// does not cancel this one.
				_exitTh = false;
				Safe.Control.Enabled(false, this.btnStartUpload);
				Safe.Control.Enabled(false, this.btnStartDownload);
				Safe.Control.Enabled(false, this.btnSelectDownload);
				Safe.Control.Enabled(true, this.btnStopDwn);
				// The command is wrapped by AccodaPwdIfNoL0, and the same wrapped text is passed
				// to TogliRxOkAcode so it can strip the reply before the text test below.
				string cmdMcpa = ClassAcode.AccodaPwdIfNoL0(cmdRenrorix);
				MCPIOk = M5Dut.SendAsyncWait(cmdMcpa, ref answer, ledCmdAsync, ref strAnswerAsync);
				answer = ClassAcode.TogliRxOkAcode(cmdMcpa, answer);
				// The match is case-insensitive because the answer is upper-cased first. If the
				// send fails, the else branch runs even when the text would match.
				if (MCPIOk && (answer.ToUpper().IndexOf("FT UPLOAD READY") >= 0)) {
					long nBytesToUpload = LibM5.My.MyProject.Computer.FileSystem.GetFileInfo(Nomefile).Length;
					// A zero-length file is not sent. The LED turns red, the three start buttons
					// are re-enabled, and the method returns false.
					if (nBytesToUpload > 0) {
						ClassUpDownLoad.classDataUpDn classDataUpDn = new ClassUpDownLoad.classDataUpDn();
						classDataUpDn.btn = btnStartUpload;
						classDataUpDn.progBar = progBar;
						classDataUpDn.lblProgBar = lblProgBar;
						classDataUpDn.nBytesToUpload = nBytesToUpload;
						classDataUpDn.nomeFileDestPc = Nomefile;
						classDataUpDn.cmdRenrorix = cmdRenrorix;
						classDataUpDn.ledCmdAsync = ledCmdAsync;
						classDataUpDn.tipo = ClassUpDownLoad.EnumType.Uploading;
						if (OtherThread) {
							Thread th = new Thread(thUpload);
							th.IsBackground = true;
							// Highest priority on a background thread, so the thread does not keep
							// the process alive at exit.
							th.Priority = System.Threading.ThreadPriority.Highest;
							th.Start(classDataUpDn);
						} else {
							// In this branch the caller blocks until UploadFile returns, including
							// every pause between chunks.
							thUpload(classDataUpDn);
						}
						functionReturnValue = true;
					} else {
						if (ledCmdAsync != null) {
							ledCmdAsync.Stato = true;
							ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						}
						Safe.Control.Enabled(true, this.btnStartUpload);
						Safe.Control.Enabled(true, this.btnStartDownload);
						Safe.Control.Enabled(true, this.btnSelectDownload);
						functionReturnValue = false;
					}
				} else {
					if (ledCmdAsync != null) {
						ledCmdAsync.Stato = true;
						ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
					}
					Safe.Control.Enabled(true, this.btnStartUpload);
					Safe.Control.Enabled(true, this.btnStartDownload);
					Safe.Control.Enabled(true, this.btnSelectDownload);
					functionReturnValue = false;
				}

			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.StartUpLoadFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Argument bundle that StartDownloadFiles passes as a single object to thDownloadSingle or
		/// thDownloadMulti on the thread pool.
		/// </summary>
		public class classDataDownloadMulti
		{
			public SPB.SmoothProgressBar progBar;
			public Label lblProgBar;
			public LibCtrl.ClassLedCircle ledCmdAsync;
			public Button btnStartDownload;
			public Button btnStartUpload;
			public Button btnStopDwn;
			public Button btnSelectDownload;
			public Label lblFtsta;
			public string srnum;
			public usrBarDownMulti BarDownMulti;
			/// <summary>
			/// Forwarded to JobFile's command and path builders on the single-file path.
			/// </summary>
			public bool ISevents2;
			public Label lblNbyteAvalable;

			public classDataDownloadMulti()
			{
				srnum = "";
				ISevents2 = false;
			}
		}

		/// <summary>
		/// For each index i it sends listCmdRenrorix[i], waits for the device to be ready, and
		/// downloads the announced byte count into listFilesDest[i] with 'SRNUM' replaced by the
		/// serial number. One monitor is started on the first ready file and kept across all files.
		/// nScaricati counts DownloadFile calls, whatever their result, and is passed to
		/// BarDownMulti.Finish. Files are not opened afterwards.
		/// </summary>
		private void thDownloadMulti(object o)
		{
			classDataDownloadMulti CDDMulti;
			int nScaricati = 0;
			string cmdRenrorix = "";
			bool ret = false;
			string rx = "";
			int nBytes = 0;

			try {
				CDDMulti = (classDataDownloadMulti)o;
				// Set before any other step, so JobFile already holds the serial number this run
				// uses.
				JobFile.SN = CDDMulti.srnum;
				CDDMulti.progBar.Value = 0;
				btnStartDownload = CDDMulti.btnStartDownload;
				btnStartUpload = CDDMulti.btnStartUpload;
				btnSelectDownload = CDDMulti.btnSelectDownload;
				btnStopDwn = CDDMulti.btnStopDwn;
				Safe.Control.Text("", CDDMulti.lblProgBar);
				if (!M5Dut.RasDut.IsConnected) {
					CDDMulti.ledCmdAsync.Stato = true;
					CDDMulti.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
					CDDMulti.ledCmdAsync.Caption = "Not connected!";
					ret = false;
					// Returning here still runs the finally block, which restores the buttons and
					// sets _exitThMonitorMulti.
					return;
				}
				_exitTh = false;
				CDDMulti.BarDownMulti.Init(JobFile.listFilesSource.Count);
				Safe.Control.Enabled(false, btnStartDownload);
				Safe.Control.Enabled(false, btnStartUpload);
				Safe.Control.Enabled(false, btnSelectDownload);
				Safe.Control.Enabled(true, btnStopDwn);
				// This object only carries the LED to thmonitorMulti. Its tipo keeps the enum
				// default, Downloading.
				ClassUpDownLoad.classDataUpDn classDataUpDn = new ClassUpDownLoad.classDataUpDn();

				classDataUpDn.ledCmdAsync = CDDMulti.ledCmdAsync;
				classDataUpDn.ledCmdAsync.Caption = "";
				classDataUpDn.ledCmdAsync.Stato = false;
				// Cleared before the monitor is queued; otherwise the monitor would leave its loop
				// after its first poll.
				_exitThMonitorMulti = false;
				bool OkStartTh = false;
				// The bound comes from listFilesSource, but the loop indexes listCmdRenrorix and
				// listFilesDest, so the lists need matching lengths.
				for (int i = 0; i <= JobFile.listFilesSource.Count - 1; i++) {
					cmdRenrorix = JobFile.listCmdRenrorix[i];
					Safe.Control.Text(cmdRenrorix + " ...", CDDMulti.lblFtsta);
					CDDMulti.BarDownMulti.NextStep(i);
					// Returns only on a ready reply with a positive count, on one of the listed
					// error replies, or on a stop request.
					if (waitDownloadready(cmdRenrorix, CDDMulti.ledCmdAsync, ref rx)) {
						// The OkStartTh flag starts a single monitor for the whole batch.
						if (!OkStartTh) {
							OkStartTh = true;
							System.Threading.ThreadPool.QueueUserWorkItem(thmonitorMulti, classDataUpDn);
						}
						Safe.Control.Text(cmdRenrorix + " : " + rx, CDDMulti.lblFtsta);
						Safe.Control.Color(CDDMulti.lblFtsta, Color.Green, Color.White);
						// For example, a reply of "FT DOWNLOAD READY [2048]" gives 2048.
						nBytes = GetBytesToDownload(rx);
						if (nBytes > 0) {
							ClassUpDownLoad.classDataUpDn classDataUpDnSingle = new ClassUpDownLoad.classDataUpDn();
							classDataUpDnSingle.btn = btnStartDownload;
							classDataUpDnSingle.progBar = CDDMulti.progBar;
							classDataUpDnSingle.lblProgBar = CDDMulti.lblProgBar;
							classDataUpDnSingle.nBytesToDownload = nBytes;
							// The literal text 'SRNUM', quotes included, is replaced by the serial
							// number.
							classDataUpDnSingle.nomeFileDestPc = JobFile.listFilesDest[i].Replace("'SRNUM'", CDDMulti.srnum);
							classDataUpDnSingle.append = JobFile.AppendFile();
							classDataUpDnSingle.cmdRenrorix = cmdRenrorix;
							classDataUpDnSingle.ledCmdAsync = CDDMulti.ledCmdAsync;
							classDataUpDnSingle.tipo = ClassUpDownLoad.EnumType.Downloading;

							DownloadFile(classDataUpDnSingle.progBar, classDataUpDnSingle.lblProgBar, classDataUpDnSingle.nBytesToDownload, classDataUpDnSingle.nomeFileDestPc, classDataUpDnSingle.append, false, CDDMulti.lblNbyteAvalable);
							nScaricati += 1;
						} else {
							if (CDDMulti.ledCmdAsync != null) {
								CDDMulti.ledCmdAsync.Stato = true;
								CDDMulti.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
							}
							Safe.Control.Enabled(true, btnStartDownload);
							Safe.Control.Enabled(true, btnStartUpload);
							Safe.Control.Enabled(true, btnSelectDownload);
							Safe.Control.Enabled(false, btnStopDwn);
						}
					} else {
						Safe.Control.Text(cmdRenrorix + " : " + rx, CDDMulti.lblFtsta);
						Safe.Control.Color(CDDMulti.lblFtsta, Color.Red, Color.White);
						if (CDDMulti.ledCmdAsync != null) {
							CDDMulti.ledCmdAsync.Stato = true;
							CDDMulti.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						}
					}
					// Stop is checked only after each file. A stop during DownloadFile also ends
					// that transfer early, because DownloadFile reads the same flag.
					System.Threading.Thread.Sleep(30);
					if (_exitTh)
						break;
				}
				// Ends the monitor and sends one final status request, which sets the LED.
				waitThmonitorMulti(CDDMulti.ledCmdAsync);
				CDDMulti.BarDownMulti.Finish(nScaricati);
				CDDMulti = null;
			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.StartDownloadFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Safe.Control.Enabled(true, btnStartDownload);
				Safe.Control.Enabled(true, btnStartUpload);
				Safe.Control.Enabled(true, btnSelectDownload);
				Safe.Control.Enabled(false, btnStopDwn);

			} finally {
				Safe.Control.Enabled(true, btnStartDownload);
				Safe.Control.Enabled(true, btnStartUpload);
				Safe.Control.Enabled(true, btnSelectDownload);
				Safe.Control.Enabled(false, btnStopDwn);
				_exitThMonitorMulti = true;
			}

		}

		/// <summary>
		/// Sets the monitor exit flag, then checks _IsThMonitorOn every 50 ms for at most 2000 ms.
		/// Afterwards it sends FTSTA once, whether or not the monitor stopped. The LED turns lime
		/// or red depending only on whether the send succeeded, not on what the reply says.
		/// Exceptions are swallowed.
		/// </summary>
		private void waitThmonitorMulti(LibCtrl.ClassLedCircle ledCmdAsync)
		{
			try {
				string strAnswerAsync = "";
				string answer = "";
				string cmdFtsta = "FTSTA";
				Stopwatch sw = new Stopwatch();
				_exitThMonitorMulti = true;
				sw.Reset();
				sw.Start();
				// When no monitor is running, the flag is already false and the wait is skipped.
				while (_IsThMonitorOn) {
					TimeSpan ts = sw.Elapsed;
					if (ts.TotalMilliseconds >= 2000) {
						break;
					}
					System.Threading.Thread.Sleep(50);
				}
				if (M5Dut.SendAsyncWait(ClassAcode.AccodaPwdIfNoL0(cmdFtsta), ref answer, ledCmdAsync, ref strAnswerAsync)) {
					ledCmdAsync.Stato = true;
					ledCmdAsync.ColoreOn = Color.Lime;
				} else {
					ledCmdAsync.Stato = true;
					ledCmdAsync.ColoreOn = Color.Red;
				}
			} catch (Exception ex) {
			}

		}

		/// <summary>
		/// Works like thDownloadMulti for exactly one file. The command comes from
		/// CreaCmdNomeFileDownload(0, ISevents2), the destination comes from CreaPathNomeFileDest,
		/// and DownloadFile is asked to open the result when it finishes. StartDownloadFiles uses
		/// this path when the command list has at most one entry.
		/// </summary>
		private void thDownloadSingle(object o)
		{
			classDataDownloadMulti CDDMulti;
			int nScaricati = 0;
			string cmdRenrorix = "";
			bool ret = false;
			string rx = "";
			int nBytes = 0;

			try {
				CDDMulti = (classDataDownloadMulti)o;
				JobFile.SN = CDDMulti.srnum;
				CDDMulti.progBar.Value = 0;
				btnStartDownload = CDDMulti.btnStartDownload;
				btnStartUpload = CDDMulti.btnStartUpload;
				btnSelectDownload = CDDMulti.btnSelectDownload;
				btnStopDwn = CDDMulti.btnStopDwn;
				Safe.Control.Text("", CDDMulti.lblProgBar);
				if (!M5Dut.RasDut.IsConnected) {
					CDDMulti.ledCmdAsync.Stato = true;
					CDDMulti.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
					CDDMulti.ledCmdAsync.Caption = "Not connected!";
					ret = false;
					return;
				}
				_exitTh = false;
				CDDMulti.BarDownMulti.Init(JobFile.listFilesSource.Count);
				Safe.Control.Enabled(false, btnStartDownload);
				Safe.Control.Enabled(false, btnStartUpload);
				Safe.Control.Enabled(false, btnSelectDownload);
				Safe.Control.Enabled(true, btnStopDwn);

				ClassUpDownLoad.classDataUpDn classDataUpDn = new ClassUpDownLoad.classDataUpDn();
				classDataUpDn.ledCmdAsync = CDDMulti.ledCmdAsync;
				classDataUpDn.ledCmdAsync.Caption = "";
				classDataUpDn.ledCmdAsync.Stato = false;
				_exitThMonitorMulti = false;
				cmdRenrorix = JobFile.CreaCmdNomeFileDownload(0, CDDMulti.ISevents2);
				Safe.Control.Text(cmdRenrorix + " ...", CDDMulti.lblFtsta);
				CDDMulti.BarDownMulti.NextStep(0);
				if (waitDownloadready(cmdRenrorix, CDDMulti.ledCmdAsync, ref rx)) {
					// The monitor is queued only after the device has reported that it is ready.
					System.Threading.ThreadPool.QueueUserWorkItem(thmonitorMulti, classDataUpDn);
					Safe.Control.Text(cmdRenrorix + " : " + rx, CDDMulti.lblFtsta);
					Safe.Control.Color(CDDMulti.lblFtsta, Color.Green, Color.White);
					nBytes = GetBytesToDownload(rx);
					if (nBytes > 0) {
						ClassUpDownLoad.classDataUpDn classDataUpDnSingle = new ClassUpDownLoad.classDataUpDn();
						classDataUpDnSingle.btn = btnStartDownload;
						classDataUpDnSingle.progBar = CDDMulti.progBar;
						classDataUpDnSingle.lblProgBar = CDDMulti.lblProgBar;
						classDataUpDnSingle.nBytesToDownload = nBytes;
						classDataUpDnSingle.nomeFileDestPc = JobFile.CreaPathNomeFileDest(JobFile.CustomConvPath, JobFile.PathSavePc, JobFile.SN, JobFile.dateTo, CDDMulti.ISevents2);
						classDataUpDnSingle.append = JobFile.AppendFile();
						classDataUpDnSingle.cmdRenrorix = cmdRenrorix;
						classDataUpDnSingle.ledCmdAsync = CDDMulti.ledCmdAsync;
						classDataUpDnSingle.tipo = ClassUpDownLoad.EnumType.Downloading;

						// The sixth argument, true, makes DownloadFile open the saved file after a
						// complete transfer.
						DownloadFile(classDataUpDnSingle.progBar, classDataUpDnSingle.lblProgBar, classDataUpDnSingle.nBytesToDownload, classDataUpDnSingle.nomeFileDestPc, classDataUpDnSingle.append, true, CDDMulti.lblNbyteAvalable);
						nScaricati += 1;
					} else {
						if (CDDMulti.ledCmdAsync != null) {
							CDDMulti.ledCmdAsync.Stato = true;
							CDDMulti.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						}

						Safe.Control.Enabled(true, btnStartDownload);
						Safe.Control.Enabled(true, btnStartUpload);
						Safe.Control.Enabled(true, btnSelectDownload);
						Safe.Control.Enabled(false, btnStopDwn);
					}
				} else {
					Safe.Control.Text(cmdRenrorix + " : " + rx, CDDMulti.lblFtsta);
					Safe.Control.Color(CDDMulti.lblFtsta, Color.Red, Color.White);
					if (CDDMulti.ledCmdAsync != null) {
						CDDMulti.ledCmdAsync.Stato = true;
						CDDMulti.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
					}
				}
				waitThmonitorMulti(CDDMulti.ledCmdAsync);
				CDDMulti.BarDownMulti.Finish(nScaricati);
				CDDMulti = null;
			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.StartDownloadFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Safe.Control.Enabled(true, btnStartDownload);
				Safe.Control.Enabled(true, btnStartUpload);
				Safe.Control.Enabled(true, btnSelectDownload);
				Safe.Control.Enabled(false, btnStopDwn);

			} finally {
				Safe.Control.Enabled(true, btnStartDownload);
				Safe.Control.Enabled(true, btnStartUpload);
				Safe.Control.Enabled(true, btnSelectDownload);
				Safe.Control.Enabled(false, btnStopDwn);
				_exitThMonitorMulti = true;
			}
		}

		/// <summary>
		/// Resends the command every 50 ms until a definitive answer arrives. It returns true only
		/// when the reply contains "FT DOWNLOAD READY" and the text between the first '[' and the
		/// next ']' parses as a positive int. "[0]" or "[abc]" give false, and the listed error
		/// texts give false at once. A failed send or any other reply retries, so only _exitTh ends
		/// an otherwise endless wait. rx keeps the last cleaned reply for the caller's label.
		/// </summary>
		private bool waitDownloadready(string cmdRenrorix, LibCtrl.ClassLedCircle ledCmdAsync, ref string rx)
		{
			bool functionReturnValue = false;
			try {
				bool b_MCPIOkAsync = false;
				string strAnswerAsync = "";
				string cmdMcpa = ClassAcode.AccodaPwdIfNoL0(cmdRenrorix);
				while (true) {
					b_MCPIOkAsync = M5Dut.SendAsyncWait(cmdMcpa, ref rx, ledCmdAsync, ref strAnswerAsync);
					if (b_MCPIOkAsync) {
						// rx is overwritten with the cleaned reply, so the caller shows the
						// stripped text.
						rx = ClassAcode.TogliRxOkAcode(cmdMcpa, rx);
						if (rx.ToUpper().IndexOf("FT DOWNLOAD READY") >= 0) {
							string temp = "";
							int nFile = -1;
							if ((rx != null) && (rx.Trim() != "") && (rx.ToUpper().IndexOf('[') >= 0) && (rx.ToUpper().IndexOf(']') >= 0)) {
								// For example, "FT DOWNLOAD READY [1500] x" splits to " 1500] x"
								// after '[', then to "1500" before ']'.
								temp = rx.Split('[')[1];
								temp = temp.Split(']')[0];
								if (int.TryParse(temp, out nFile)) {
									if (nFile > 0) {
										functionReturnValue = true;
										return functionReturnValue;
									} else {
										functionReturnValue = false;
										return functionReturnValue;
									}
								}
							}
							functionReturnValue = false;
							return functionReturnValue;
						} else if (rx.ToUpper().IndexOf("FT NULL SIZE") >= 0) {
							functionReturnValue = false;
							return functionReturnValue;
						} else if (rx.ToUpper().IndexOf("FT FILE OPEN ERR") >= 0) {
							functionReturnValue = false;
							return functionReturnValue;
						} else if (rx.ToUpper().IndexOf("MCPI PARAMETER ERROR") >= 0) {
							functionReturnValue = false;
							return functionReturnValue;
						} else if (rx.ToUpper().IndexOf("MCPI MNEMONIC CODE NOT VALID") >= 0) {
							functionReturnValue = false;
							return functionReturnValue;
						} else if (rx.ToUpper().IndexOf("MCPI ACCESS LEVEL NOT VALID") >= 0) {
							functionReturnValue = false;
							return functionReturnValue;
						}
					}
					// Checked after every reply that matched none of the cases, and after failed
					// sends.
					if (_exitTh) {
						functionReturnValue = false;
						return functionReturnValue;
					}
					System.Threading.Thread.Sleep(50);
				}

			} catch (Exception ex) {
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Copies the arguments into a classDataDownloadMulti and queues the matching worker on the
		/// thread pool, then returns without waiting. A command list of 0 or 1 entries goes to
		/// thDownloadSingle with the multi bar hidden. The return value stays false on every path,
		/// so it does not report whether work was queued, and exceptions are swallowed.
		/// </summary>
		public bool StartDownloadFiles(SPB.SmoothProgressBar progBar, Label lblProgBar, LibCtrl.ClassLedCircle ledCmdAsync, Button btnStartDownload, Button btnStartUpload, Button btnStopDwn, Button btnSelectDownload, Label lblFtsta, string srnum, usrBarDownMulti BarDownMulti, bool ISevents2, Label lblNbyteAvalable)
		{
			bool functionReturnValue = false;
			try {
				ClassUpDownLoad.classDataDownloadMulti classDataUpDn = new ClassUpDownLoad.classDataDownloadMulti();
				classDataUpDn.progBar = progBar;
				classDataUpDn.lblProgBar = lblProgBar;
				classDataUpDn.ledCmdAsync = ledCmdAsync;
				classDataUpDn.btnStartDownload = btnStartDownload;
				classDataUpDn.btnStartUpload = btnStartUpload;
				classDataUpDn.btnStopDwn = btnStopDwn;
				classDataUpDn.btnSelectDownload = btnSelectDownload;
				classDataUpDn.lblFtsta = lblFtsta;
				classDataUpDn.srnum = srnum;
				classDataUpDn.BarDownMulti = BarDownMulti;
				classDataUpDn.ISevents2 = ISevents2;
				classDataUpDn.lblNbyteAvalable = lblNbyteAvalable;
				if (JobFile.listCmdRenrorix.Count <= 1) {
					classDataUpDn.BarDownMulti.OnOff(false);
					System.Threading.ThreadPool.QueueUserWorkItem(thDownloadSingle, classDataUpDn);
				} else {
					classDataUpDn.BarDownMulti.OnOff(true);
					System.Threading.ThreadPool.QueueUserWorkItem(thDownloadMulti, classDataUpDn);
				}
			} catch (Exception ex) {
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Uses the same bracket parsing as waitDownloadready, but the "FT DOWNLOAD READY" match
		/// here is case-sensitive. It returns 0 when the marker or brackets are missing or the
		/// number does not parse; "[99999999999]" overflows int, so TryParse fails and the result
		/// is 0. Callers treat any value of 0 or less as no file.
		/// </summary>
		private int GetBytesToDownload(string rx)
		{
			int functionReturnValue = 0;
			try {
				if ((rx != null) && (rx.IndexOf("FT DOWNLOAD READY") >= 0) && (rx.IndexOf("[") >= 0) && (rx.IndexOf("]") >= 0)) {
					string temp = rx.Split('[')[1];
					temp = temp.Split(']')[0];
					int bytes = 0;
					if (int.TryParse(temp, out bytes)) {
						functionReturnValue = bytes;
					} else {
						functionReturnValue = 0;
					}
				} else {
					functionReturnValue = 0;
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.GetBytesToDownload", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Marks whether a classDataUpDn describes a download or an upload; both monitors switch on
		/// it.
		/// </summary>
		public enum EnumType
		{
			Downloading,
			Uploading
		}

		/// <summary>
		/// Per-transfer data for thUpload and the monitors. It has fields for both directions, and
		/// each transfer fills only one side.
		/// </summary>
		public class classDataUpDn
		{
			public SPB.SmoothProgressBar progBar;
			public Label lblProgBar;
			public Label lblFtsta;
			public long nBytesToDownload;
			public long nBytesToUpload;
			public string nomeFileDestPc;
			public Button btn;
			public string cmdRenrorix;
			public LibCtrl.ClassLedCircle ledCmdAsync;
			public ClassUpDownLoad.EnumType tipo;
			public bool append;

			public classDataUpDn()
			{
				nomeFileDestPc = "";
				cmdRenrorix = "";
				append = false;
			}
		}

		/// <summary>
		/// Queues the single-transfer monitor first, then runs UploadFile on this thread, so status
		/// polls continue while the bytes go out.
		/// </summary>
		private void thUpload(object o)
		{
			classDataUpDn CDU;

			try {
				CDU = (classDataUpDn)o;

				System.Threading.ThreadPool.QueueUserWorkItem(thmonitorSingle, CDU);
				UploadFile(CDU.progBar, CDU.lblProgBar, CDU.nomeFileDestPc);
			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.thUpload", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// True while a monitor is in its loop, and cleared in that monitor's finally block. The
		/// single and multi monitors share this one flag.
		/// </summary>
		private bool _IsThMonitorOn;

		/// <summary>
		/// Sends FTSTA every 500 ms and shows the LED yellow while polling. It stops at the first
		/// answer that IsFT_finish reports as finished, turning the LED lime or red from finishOk,
		/// or on _exitTh with the caption "Stopped". There is no other exit. The result of the send
		/// is stored but not checked before the answer is parsed.
		/// </summary>
		private void thmonitorSingle(object o)
		{
			try {
				bool finishOk = false;
				_IsThMonitorOn = true;
				classDataUpDn CDU = (classDataUpDn)o;
				bool statoMcpiTx = false;
				string cmdRenrorix = "FTSTA";
				string answer = "";
				string strAnswerAsync = "";
				string strFt = "";
				string cmdMcpa = "";

				switch (CDU.tipo) {
					case ClassUpDownLoad.EnumType.Downloading:
						strFt = "FT DOWNLOADING";

						break;
					case ClassUpDownLoad.EnumType.Uploading:
						strFt = "FT UPLOADING";

						break;
				}
				cmdMcpa = ClassAcode.AccodaPwdIfNoL0(cmdRenrorix);
				while (true) {
					if (_exitTh) {
						CDU.ledCmdAsync.Caption = "Stopped";
						CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						CDU.ledCmdAsync.Stato = true;
						break;
					}
					statoMcpiTx = M5Dut.SendAsyncWait(cmdMcpa, ref answer, CDU.ledCmdAsync, ref strAnswerAsync);

					CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Yellow;

					answer = ClassAcode.TogliRxOkAcode(cmdMcpa, answer);

					if (ClassRenrorixError.IsFT_finish(answer, ref finishOk)) {
						if (finishOk) {
							CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Lime;
						} else {
							CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						}
						CDU.ledCmdAsync.Stato = true;
						break;
					}
					System.Threading.Thread.Sleep(dtMonitorms);
				}

			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.thmonitor", MessageBoxButtons.OK, MessageBoxIcon.Error);

			} finally {
				_IsThMonitorOn = false;
			}
		}

		/// <summary>
		/// Polls like thmonitorSingle, but a finished answer only updates the LED and does not end
		/// the loop, because one monitor spans several files. The loop ends on _exitTh, or on
		/// _exitThMonitorMulti checked after each poll.
		/// </summary>
		private void thmonitorMulti(object o)
		{
			try {
				bool finishOk = false;
				_IsThMonitorOn = true;
				classDataUpDn CDU = (classDataUpDn)o;
				bool statoMcpiTx = false;
				string cmdRenrorix = "FTSTA";
				string answer = "";
				string strAnswerAsync = "";
				string strFt = "";
				string cmdMcpa = "";

				switch (CDU.tipo) {
					case ClassUpDownLoad.EnumType.Downloading:
						strFt = "FT DOWNLOADING";

						break;
					case ClassUpDownLoad.EnumType.Uploading:
						strFt = "FT UPLOADING";

						break;
				}
				cmdMcpa = ClassAcode.AccodaPwdIfNoL0(cmdRenrorix);
				while (true) {
					if (_exitTh) {
						CDU.ledCmdAsync.Caption = "Stopped";
						CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						CDU.ledCmdAsync.Stato = true;
						break;
					}
					statoMcpiTx = M5Dut.SendAsyncWait(cmdMcpa, ref answer, CDU.ledCmdAsync, ref strAnswerAsync);

					CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Yellow;

					answer = ClassAcode.TogliRxOkAcode(cmdMcpa, answer);

					if (ClassRenrorixError.IsFT_finish(answer, ref finishOk)) {
						if (finishOk) {
							CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Lime;
						} else {
							CDU.ledCmdAsync.ColoreOn = System.Drawing.Color.Red;
						}
						CDU.ledCmdAsync.Stato = true;
					}
					// Checked after the poll, so at least one FTSTA goes out even when the flag is
					// already set.
					if (_exitThMonitorMulti) {
						break;
					}
					System.Threading.Thread.Sleep(dtMonitorms);
				}

			} catch (Exception ex) {
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.thmonitor", MessageBoxButtons.OK, MessageBoxIcon.Error);

			} finally {
				_IsThMonitorOn = false;
			}
		}

		/// <summary>
		/// Connects to the device address on port 10021 and writes whatever data is available into
		/// the temp file. It stops when nbytesToRead bytes have arrived, the peer closes, or a stop
		/// is requested. Only a full count sets downloadOk, which moves the file to PathSavePc and,
		/// if requested, opens it. The return value is downloadOk, and any exception gives false
		/// after a message box.
		/// </summary>
		public bool DownloadFile(SPB.SmoothProgressBar pbar, Label lbl, long nbytesToRead, string PathSavePc, bool Append, bool openAtTheEnd, Label lblNbyteAvalable)
		{
			double percentuale = 0.0;
			long contaBytesRx = 0;
			Stopwatch sw = new Stopwatch();
			Stopwatch SwWrite = new Stopwatch();
			bool functionReturnValue = false;
			try {
				// GetLastIp returns null when there is no device, and IPAddress.Parse(null) then
				// throws ArgumentNullException, which the catch below reports.
				System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(GetLastIp());
				System.Net.IPEndPoint serverEndPoint;
				serverEndPoint = new System.Net.IPEndPoint(ipAddress, UpDownLoadPort);
				bool downloadOk = false;
				string strAvailable = "";
				if (pbar != null)
					pbar.Value = 0;
				DownloadSocket = new System.Net.Sockets.Socket(serverEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);


				TimeOutSocket time = new TimeOutSocket();
				time.SocketConnect(ref DownloadSocket, serverEndPoint, timeoutSocketms);
				DownloadSocket.ReceiveBufferSize = 81920;
				// FileMode.Create discards the previous temp content. The using blocks close the
				// file before it is moved below.
				using (FileStream infile = new FileStream(TempFile(), FileMode.Create)) {
					using (BinaryWriter w = new BinaryWriter(infile)) {
						int MaxBufferSize = 81920;
						byte[] recBuffer = new byte[MaxBufferSize];
						int bytesRx = 0;
						int Read = 0;
						double MB = 0;
						double velocita = 0;
						Stopwatch swv = new Stopwatch();
						int rxBytesSec = 0;
						DownloadSocket.Blocking = true;
						sw.Reset();
						sw.Start();
						swv.Reset();
						swv.Start();


						while (!_exitTh) {
							Read += 1;
							// Waits up to 100 ms at a time until data arrives, a stop is requested
							// or the device closes the connection (readable with nothing to read).
							while (DownloadSocket.Available <= 0) {
								if (_exitTh) {
									break;
								}
								// Poll takes microseconds, so 100000 means each wait step lasts up
								// to 100 ms.
								if (DownloadSocket.Poll(100000, System.Net.Sockets.SelectMode.SelectRead) && DownloadSocket.Available <= 0) {
									break;
								}
							}
							if (_exitTh) {
								break;
							}
							int nAv = DownloadSocket.Available;
							strAvailable = "Av.: " + nAv.ToString();
							// The buffer is sized to exactly the bytes announced. After a close,
							// nAv is 0, so the buffer is empty, Receive returns 0, and the check
							// below ends the loop.
							recBuffer = new byte[nAv];
							bytesRx = DownloadSocket.Receive(recBuffer);
							// Nothing received means the device closed the connection early.
							if (bytesRx == 0) {
								break;
							}
							if (bytesRx > 0) {
								SwWrite.Reset();
								SwWrite.Start();
								w.Write(recBuffer, 0, bytesRx);
								SwWrite.Stop();
							}
							strAvailable += " bytes, rx: " + bytesRx.ToString() + "bytes, w: " + (SwWrite.Elapsed.TotalMilliseconds).ToString("0.000") + " ms";
							Safe.Control.Text(strAvailable, lblNbyteAvalable);
							contaBytesRx += bytesRx;
							// For example, 40960 of 81920 bytes gives 50.0. Callers only pass
							// counts above 0.
							percentuale = 100.0 * ((double)contaBytesRx / nbytesToRead);
							TimeSpan ts = default(TimeSpan);
							ts = swv.Elapsed;
							// Speed is measured over windows of at least one second: bytes in the
							// window divided by seconds, divided by 1000, in kB/s. For example,
							// 150000 bytes in 1.2 s gives 125.0. The bytes of the pass that closes
							// a window are not added to the next window.
							if (ts.TotalMilliseconds >= 1000) {
								ts = swv.Elapsed;
								MB = ts.TotalSeconds;
								swv.Reset();
								swv.Start();

								if (MB != 0) {
									velocita = rxBytesSec / MB / 1000;
								} else {
									velocita = 0;
								}

								rxBytesSec = 0;

							} else {
								rxBytesSec += bytesRx;
							}
							if (bytesRx > 0) {
								if (pbar != null) {
									pbar.Value = System.Convert.ToInt32(Math.Round(percentuale));
								}
								ts = sw.Elapsed;
								// The decimal comma is replaced by a point, so the label reads the
								// same in every culture.
								Safe.Control.Text(percentuale.ToString("0") + "%, " + velocita.ToString("0.0").Replace(',', '.') + " kB/s, " + (sw.Elapsed.TotalSeconds).ToString("0.0").Replace(',', '.') + " sec.", lbl);
							}
							// Using >= means extra bytes beyond the announced count still count as
							// success. The final speed shown is averaged over the whole transfer.
							if (contaBytesRx >= nbytesToRead) {
								sw.Stop();
								downloadOk = true;
								ts = sw.Elapsed;
								MB = ts.TotalSeconds;
								velocita = contaBytesRx / MB / 1000;
								percentuale = 100.0;
								ts = sw.Elapsed;
								Safe.Control.Text(percentuale.ToString("0") + "%, " + velocita.ToString("0.0").Replace(',', '.') + " kB/s, " + (sw.Elapsed.TotalSeconds).ToString("0.0").Replace(',', '.') + " sec.", lbl);
								if (pbar != null) {
									pbar.Value = System.Convert.ToInt32(Math.Round(percentuale));
								}

								break;
							}
							if (_exitTh) {
								break;
							}
						}
						// The socket is shut down in both directions, disconnected and closed on
						// every normal exit from the loop, including stop and early close, where
						// downloadOk stays false.
						DownloadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Send);
						DownloadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
						DownloadSocket.Disconnect(true);
						DownloadSocket.Close();
					}
				}
				// After an incomplete transfer the temp file stays where it is, and the next
				// download overwrites it.
				if (downloadOk) {

					DeleteOldFileRenameFile(PathSavePc, Append);
					if (openAtTheEnd)
						StartShowNotepad(PathSavePc);

				}
				functionReturnValue = downloadOk;
			} catch (Exception ex) {
				if ((DownloadSocket != null) && (DownloadSocket.Connected)) {
					DownloadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Send);
					DownloadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
					DownloadSocket.Disconnect(true);
				}
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.DownloadFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} finally {
				// Clears the byte-count label on every path.
				Safe.Control.Text("", lblNbyteAvalable);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Opening happens on a pool thread, so the download thread can return without waiting for
		/// the viewer.
		/// </summary>
		private void StartShowNotepad(string PathSavePc)
		{
			try {
				System.Threading.ThreadPool.QueueUserWorkItem(_thShowMcppad, PathSavePc);
			} catch (Exception ex) {
			}
		}

		/// <summary>
		/// A name ending in ".TXT", in any case, opens in FormRenrorixPad with its root folder and
		/// file name set, shown with the main form passed in. Any other extension is handed to
		/// Process.Start. Errors are swallowed.
		/// </summary>
		private void _thShowMcppad(object PathSavePco)
		{
			string nomefile;
			Libm5Pad.FormRenrorixPad F;
			try {
				nomefile = (string)PathSavePco;

				if (Path.GetExtension(nomefile).ToUpper() == ".TXT") {
					F = new Libm5Pad.FormRenrorixPad();
					F.UsrM5pad1.RootFolder = LibPaths.ClassPATH.CreaDirAppdataRenrorix();
					F.UsrM5pad1.nomefile = nomefile;
					F.Mostra(_formMain);
				} else {
					System.Diagnostics.Process.Start(nomefile);
				}
			} catch (Exception ex) {
			}
		}

		/// <summary>
		/// Puts the finished temp file at nomeFilePc. Without Append, any existing destination is
		/// deleted and the temp file is moved in. With Append, a missing destination gets the moved
		/// file, and an existing one gets the temp bytes appended while the temp file stays in the
		/// temp folder. The return value stays false on every path.
		/// </summary>
		private bool DeleteOldFileRenameFile(string nomeFilePc, bool Append)
		{
			bool functionReturnValue = false;
			try {
				string pathTemp = LibM5.My.MyProject.Computer.FileSystem.GetParentPath(TempFile());
				string dir = LibM5.My.MyProject.Computer.FileSystem.GetParentPath(nomeFilePc);
				// This is the path the temp file will have after SpostaFile renames it. For
				// example, a destination of "C:\data\LOG.TXT" gives "<temp folder>\LOG.TXT".
				string filesource = LibM5.My.MyProject.Computer.FileSystem.CombinePath(pathTemp, LibM5.My.MyProject.Computer.FileSystem.GetName(nomeFilePc));

				// The destination folder is created first, so the move cannot fail on a missing
				// folder.
				creaCartella(dir);
				if (!Append) {
					deleteFileIfExist(nomeFilePc);
					SpostaFile(filesource, nomeFilePc);
				} else {
					if (!LibM5.My.MyProject.Computer.FileSystem.FileExists(nomeFilePc)) {
						SpostaFile(filesource, nomeFilePc);

					} else {
						FileAppendBin(nomeFilePc, TempFile());

					}
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "ClassUpDownLoad.RenameFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		private bool deleteFileIfExist(string file)
		{
			bool functionReturnValue = false;
			try {
				if (LibM5.My.MyProject.Computer.FileSystem.FileExists(file)) {
					LibM5.My.MyProject.Computer.FileSystem.DeleteFile(file);
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		private bool creaCartella(string cartella)
		{
			bool functionReturnValue = false;
			try {
				if (!LibM5.My.MyProject.Computer.FileSystem.DirectoryExists(cartella)) {
					LibM5.My.MyProject.Computer.FileSystem.CreateDirectory(cartella);
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Deletes any leftover file in the temp folder with the target name, renames
		/// filedownload.dwn to the destination's name, then moves it to nomeFilePc. The delete has
		/// to come first or the rename would collide. MoveFile without overwrite fails when
		/// nomeFilePc exists, which is why the non-append path deletes the destination beforehand.
		/// </summary>
		private bool SpostaFile(string filesource, string nomeFilePc)
		{
			bool functionReturnValue = false;
			try {
				if (LibM5.My.MyProject.Computer.FileSystem.FileExists(filesource)) {
					LibM5.My.MyProject.Computer.FileSystem.DeleteFile(filesource);
				}
				LibM5.My.MyProject.Computer.FileSystem.RenameFile(TempFile(), LibM5.My.MyProject.Computer.FileSystem.GetName(nomeFilePc));
				LibM5.My.MyProject.Computer.FileSystem.MoveFile(filesource, nomeFilePc);

			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Reads the whole source into memory and appends it to fileDest, so memory use grows with
		/// file size. Returns true only when the write completes.
		/// </summary>
		private bool FileAppendBin(string fileDest, string fileSource)
		{
			bool functionReturnValue = false;
			try {
				byte[] sourcefiledata = File.ReadAllBytes(fileSource);

				using (FileStream outfile = new FileStream(fileDest, FileMode.Append, FileAccess.Write)) {
					outfile.Write(sourcefiledata, 0, sourcefiledata.Length);
				}
				functionReturnValue = true;

			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "ClassUpDownLoad.FileAppendBin", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Connects to the device port and sends the whole file with a single Socket.SendFile call,
		/// with no progress updates. A message box with the name and size blocks before sending.
		/// btn is re-enabled in the finally block.
		/// </summary>
		public void UploadFileSendFile(SPB.SmoothProgressBar pbar, Label lbl, string nomefile, Button btn)
		{
			double percentuale = 0.0;
			Stopwatch sw = new Stopwatch();
			try {
				System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(GetLastIp());
				System.Net.IPEndPoint serverEndPoint;
				serverEndPoint = new System.Net.IPEndPoint(ipAddress, UpDownLoadPort);
				bool uploadOk = false;

				long contaBytesTx = 0;
				long filelength = 0;
				if (pbar != null)
					pbar.Value = 0;
				UploadSocket = new System.Net.Sockets.Socket(serverEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
				TimeOutSocket time = new TimeOutSocket();
				time.SocketConnect(ref UploadSocket, serverEndPoint, timeoutSocketms);
				int MaxBufferSize = 1460;
				byte[] recBuffer = new byte[MaxBufferSize];
				int bytesRead = 0;
				int nByteRead = 0;
				double MB = 0;
				double velocita = 0;
				Stopwatch swv = new Stopwatch();
				int rxBytesSec = 0;
				UploadSocket.Blocking = true;
				filelength = LibM5.My.MyProject.Computer.FileSystem.GetFileInfo(nomefile).Length;
				MessageBox.Show(nomefile + " " + filelength.ToString() + " bytes");
				sw.Reset();
				sw.Start();
				swv.Reset();
				swv.Start();
				UploadSocket.SendFile(nomefile);
				if ((UploadSocket != null) && (UploadSocket.Connected)) {
					UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Send);
					UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
					UploadSocket.Disconnect(true);
				}
			} catch (Exception ex) {
				if ((UploadSocket != null) && (UploadSocket.Connected)) {
					UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Send);
					UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
					UploadSocket.Disconnect(true);
				}
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.UploadFileSendFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} finally {
				Safe.Control.Enabled(true, btn);
			}
		}

		/// <summary>
		/// Sends the file in 1460-byte chunks with Socket.Send and updates progress after each one.
		/// The 100 ms sleep per chunk limits throughput to about 1460 bytes per 0.1 s, roughly 14.6
		/// kB/s. This loop does not read _exitTh. Message boxes show the size before sending and
		/// the chunk figures afterwards.
		/// </summary>
		public void UploadFileSocket(SPB.SmoothProgressBar pbar, Label lbl, string nomefile, Button btn)
		{
			double percentuale = 0.0;
			Stopwatch sw = new Stopwatch();
			try {
				System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(GetLastIp());
				System.Net.IPEndPoint serverEndPoint;
				serverEndPoint = new System.Net.IPEndPoint(ipAddress, UpDownLoadPort);
				bool uploadOk = false;

				long contaBytesTx = 0;
				long filelength = 0;
				if (pbar != null)
					pbar.Value = 0;
				UploadSocket = new System.Net.Sockets.Socket(serverEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
				TimeOutSocket time = new TimeOutSocket();
				time.SocketConnect(ref UploadSocket, serverEndPoint, timeoutSocketms);
				int MaxBufferSize = 1460;
				byte[] recBuffer = new byte[MaxBufferSize];
				int bytesRead = 0;
				int nByteRead = 0;
				double MB = 0;
				double velocita = 0;
				Stopwatch swv = new Stopwatch();
				int rxBytesSec = 0;
				using (FileStream infile = new FileStream(nomefile, FileMode.Open)) {
					using (BinaryReader w = new BinaryReader(infile)) {
						UploadSocket.Blocking = true;
						filelength = w.BaseStream.Length;

						MessageBox.Show(nomefile + " " + filelength.ToString() + " bytes");
						sw.Reset();
						sw.Start();
						swv.Reset();
						swv.Start();
						while (contaBytesTx < filelength) {
							bytesRead += 1;
							nByteRead = w.Read(recBuffer, 0, MaxBufferSize);
							// CopyArray shrinks the buffer to the bytes just read and keeps their
							// content, so a short final chunk carries only real data.
							recBuffer = (byte[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(recBuffer, new byte[nByteRead]);

							UploadSocket.Send(recBuffer, nByteRead, System.Net.Sockets.SocketFlags.None);
							contaBytesTx += nByteRead;
							// For example, 2920 of 10000 bytes gives 29.2.
							percentuale = 100 * contaBytesTx / (double)filelength;
							TimeSpan ts = default(TimeSpan);
							ts = swv.Elapsed;
							if (ts.TotalMilliseconds >= 1000) {
								ts = swv.Elapsed;
								MB = ts.TotalSeconds;
								swv.Reset();
								swv.Start();

								if (MB != 0) {
									velocita = rxBytesSec / MB / 1000;
								} else {
									velocita = 0;
								}

								rxBytesSec = 0;

							} else {
								rxBytesSec += nByteRead;
							}

							if (nByteRead > 0) {
								if (pbar != null) {
									pbar.Value = System.Convert.ToInt32(Math.Round(percentuale));
								}
								Safe.Control.Text(percentuale.ToString("0.0") + " %, " + velocita.ToString("0.0") + " kB/s, [" + nByteRead.ToString() + "], " + (sw.Elapsed.TotalSeconds).ToString("0.0") + " sec. " + contaBytesTx.ToString() + " bytes", lbl);
							} else {
								System.Threading.Thread.Sleep(16);
							}

							System.Threading.Thread.Sleep(100);
						}

						UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Send);
						UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
						UploadSocket.Disconnect(true);
						UploadSocket.Close();

					}
				}
				if (contaBytesTx == filelength) {
					// For example, a 10000-byte file takes 7 chunks, and the message shows 7, then
					// 8760, then 1240 for the final chunk.
					MessageBox.Show(bytesRead.ToString() + ", " + ((bytesRead - 1) * MaxBufferSize).ToString() + " " + (filelength - (bytesRead - 1) * MaxBufferSize).ToString());

					uploadOk = true;
				}

			} catch (Exception ex) {
				if ((UploadSocket != null) && (UploadSocket.Connected)) {
					UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Send);
					UploadSocket.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
					UploadSocket.Disconnect(true);
				}
				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.UploadFileSocket", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} finally {
				Safe.Control.Enabled(true, btn);
			}
		}

		/// <summary>
		/// This is the upload path that thUpload uses. It sends 1460-byte chunks through a
		/// TcpClient stream with a 16 ms sleep after each, which caps throughput near 1460 / 0.016
		/// = 91250 bytes/s. It stops early when _exitTh is set. The finally block re-enables the
		/// stored start buttons and disables the stop button.
		/// </summary>
		public void UploadFile(SPB.SmoothProgressBar pbar, Label lbl, string nomefile)
		{
			double percentuale = 0.0;
			Stopwatch sw = new Stopwatch();
			System.Net.Sockets.TcpClient clientSocket = default(System.Net.Sockets.TcpClient);
			try {
				System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(GetLastIp());
				System.Net.IPEndPoint serverEndPoint;
				serverEndPoint = new System.Net.IPEndPoint(ipAddress, UpDownLoadPort);
				bool uploadOk = false;
				long contaBytesTx = 0;
				long filelength = 0;
				if (pbar != null)
					pbar.Value = 0;

				clientSocket = new System.Net.Sockets.TcpClient(GetLastIp(), UpDownLoadPort);
				System.Net.Sockets.NetworkStream serverStream = clientSocket.GetStream();

				int MaxBufferSize = 1460;
				byte[] recBuffer = new byte[MaxBufferSize];
				int bytesRead = 0;
				int nByteRead = 0;
				double MB = 0;
				double velocita = 0;
				Stopwatch swv = new Stopwatch();
				int rxBytesSec = 0;
				using (FileStream infile = new FileStream(nomefile, FileMode.Open)) {
					using (BinaryReader w = new BinaryReader(infile)) {

						filelength = w.BaseStream.Length;
						sw.Reset();
						sw.Start();
						swv.Reset();
						swv.Start();
						while (contaBytesTx < filelength) {
							if (_exitTh) {
								break;
							}
							bytesRead += 1;
							nByteRead = w.Read(recBuffer, 0, MaxBufferSize);
							recBuffer = (byte[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(recBuffer, new byte[nByteRead]);

							// A write that blocks longer than 4000 ms throws, and the catch below
							// closes the client and reports the error.
							serverStream.WriteTimeout = 4000;
							// recBuffer.Length equals nByteRead after the resize above, so only
							// the bytes read are written.
							serverStream.Write(recBuffer, 0, recBuffer.Length);
							System.Threading.Thread.Sleep(16);
							contaBytesTx += nByteRead;

							percentuale = 100 * contaBytesTx / (double)filelength;
							TimeSpan ts = default(TimeSpan);
							ts = swv.Elapsed;
							if (ts.TotalMilliseconds >= 1000) {
								ts = swv.Elapsed;
								MB = ts.TotalSeconds;
								swv.Reset();
								swv.Start();

								if (MB != 0) {
									velocita = rxBytesSec / MB / 1000;
								} else {
									velocita = 0;
								}

								rxBytesSec = 0;

							} else {
								rxBytesSec += nByteRead;
							}

							if (nByteRead > 0) {
								if (pbar != null) {
									pbar.Value = System.Convert.ToInt32(Math.Round(percentuale));
								}
								Safe.Control.Text(percentuale.ToString("0.0") + " %, " + velocita.ToString("0.0") + " kB/s, [" + nByteRead.ToString() + "], " + (sw.Elapsed.TotalSeconds).ToString("0.0") + " sec. " + contaBytesTx.ToString() + " bytes", lbl);
							} else {
								System.Threading.Thread.Sleep(16);
							}
						}
					}
				}

				if (contaBytesTx == filelength) {
					uploadOk = true;
				}
				if ((clientSocket != null) && (clientSocket.Connected)) {

					clientSocket.Close();
				}

			} catch (Exception ex) {
				if ((clientSocket != null) && (clientSocket.Connected)) {

					clientSocket.Close();
				}

				MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.UploadFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} finally {
				// These are the fields set by StartUpLoadFile, not parameters of this method.
				Safe.Control.Enabled(true, btnStartDownload);
				Safe.Control.Enabled(true, btnStartUpload);
				Safe.Control.Enabled(true, btnSelectDownload);
				Safe.Control.Enabled(false, btnStopDwn);
			}
		}

		/// <summary>
		/// Returns RasDut.IpAddress, or null when M5Dut or RasDut is missing or reading the address
		/// throws. Each transfer calls it again, so it always uses the current address.
		/// </summary>
		private string GetLastIp()
		{
			string functionReturnValue = null;
			try {
				if (((M5Dut != null) && M5Dut.RasDut != null)) {
					{
						functionReturnValue = M5Dut.RasDut.IpAddress;
						return functionReturnValue;
					}
				}

			} catch (Exception ex) {
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Sets the connect timeout to 20000 ms, clears all three flags, stores the device object
		/// and the main form, and creates JobFile. If creating ClassJobFile throws, the exception
		/// is swallowed and JobFile stays null.
		/// </summary>
		public ClassUpDownLoad(ClassM5Dut M5Dut, Form formMain)
		{
			timeoutSocketms = 20000;
			_exitTh = false;
			_exitThMonitorMulti = false;
			_IsThMonitorOn = false;
			this.M5Dut = M5Dut;
			_formMain = formMain;
			GetLastIp();
			try {
				JobFile = new ClassJobFile();
			} catch (Exception ex) {
			}


		}

	}
}
