/*
 * Downloads updates over HTTP into a local root folder: two manifest files (Renrorix and FTDI), an
 * updater executable, and then every file those manifests list. StartDownload stores the status
 * log and shows a DialogUpdate that is built around this instance.
 * StartDownLoadFilesInManifestList queues _downLoadFilesInManifestList on the thread pool. That
 * method optionally fetches the manifests and the updater, then ScaricalistaFilesManifest loads
 * the local manifests into one list, and _downLoadFilesList creates the folders, downloads each
 * entry, updates the labels and progress bars, and raises DownLoadFilesListFinish. The public
 * _exitCiclo flag is read between steps and after each file so that a run can stop early. Most
 * failures are caught and shown in message boxes instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Security.AccessControl;
using Microsoft.VisualBasic;
using System.Reflection;

// ''' <summary>
// ''' Classe per la gestione del Download Upddate 
// ''' </summary>
namespace LibDownloadRenrorix
{
	public class ClassUpdate
	{
		///DownLoadFilesListFinishEventHandler
		public delegate void DownLoadFilesListFinishEventHandler(int nFilesToDownload, int NfilesDownloaded);
		/// <summary>
		/// Raised from the finally block of _downLoadFilesList when generaEventoFinish is true,
		/// with the number of listed files and the number downloaded. It fires on the worker
		/// thread, and it fires after an error too.
		/// </summary>
		public event DownLoadFilesListFinishEventHandler DownLoadFilesListFinish;
		///DownLoadFilesListFinishLogSavedEventHandler
		public delegate void DownLoadFilesListFinishLogSavedEventHandler(int nFilesToDownload, int NfilesDownloaded);
		/// <summary>
		/// Raised only by EventFinish. Nothing in this class calls that method.
		/// </summary>
		public event DownLoadFilesListFinishLogSavedEventHandler DownLoadFilesListFinishLogSaved;

		// ''' <summary>
		// ''' Nome del file manifest download dal server
		// ''' </summary>
		public const string NomeFileManifestRenrorix = "ManifestRenrorix.ini";
		/// <summary>
		/// Each manifest name is used twice: appended to the Renrorix or FTDI server path to form
		/// the URL, and combined with the local root to form the saved file.
		/// </summary>
		public const string NomeFileManifestFtdi = "ManifestFtdi.ini";

		// ''' <summary>
		// ''' Uscita dal ciclo
		// ''' </summary>
		public bool _exitCiclo = false;

		/// <summary>
		/// Set only by StartDownload. Every print is null-checked, so the download methods also
		/// work when this field was never set.
		/// </summary>
		ClassLogStatusLabel statuslog;



		// ''' <summary>
		// ''' Path di destinazione dei file da scaricare in locale
		// ''' </summary>
		private string _pathDestinationLocal = "";

		/// <summary>
		/// Exposed under the name PathDestinationLocal. Renrorix gives the local root, and Ftdi
		/// gives an FTDI subfolder of it; for example, root D:\Upd gives D:\Upd\FTDI. Any other
		/// value returns null. ScaricalistaFilesManifest passes these as base folders to the
		/// manifest loaders.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("PathDestinationLocal")]
		public string this[ClassManifest.enumTipo tipo]
		{
			// ''' <summary>
			// ''' Restituisce il path di desinazione del file locale per il tipo:renrorix, ftdi
			// ''' </summary>
			get
			{
				string ret = null;
				switch (tipo)
				{
					case ClassManifest.enumTipo.Renrorix:
						ret = _pathDestinationLocal;
						return ret;

					case ClassManifest.enumTipo.Ftdi:
						ret = My.MyProject.Computer.FileSystem.CombinePath(_pathDestinationLocal, "FTDI");
						return ret;

				}
				return ret;
			}
		}


		// ''' <summary>
		// ''' Nome del file manifest reperito in locale
		// ''' </summary>
		public string nomeFileManifestLocal(ClassManifest.enumTipo tipo)
		{
			// Both manifests sit directly in the root, not in the FTDI subfolder. An unhandled
			// tipo, or an exception while combining, leaves the empty string.
			string ret = "";
			try
			{
				switch (tipo)
				{
					case ClassManifest.enumTipo.Renrorix:
						ret = My.MyProject.Computer.FileSystem.CombinePath(_pathDestinationLocal, NomeFileManifestRenrorix);
						break;
					case ClassManifest.enumTipo.Ftdi:
						ret = My.MyProject.Computer.FileSystem.CombinePath(_pathDestinationLocal, NomeFileManifestFtdi);
						break;
				}
			}
			catch (Exception ex)
			{
			}
			return ret;
		}


		// ''' <summary>
		// ''' Nome del file Uploder in locale completo di path
		// ''' </summary>
		public string nomeFileUploaderLocal()
		{
			// The local name matches the remote name that DownloadUploader requests, so the
			// executable lands in the root folder.
			string ret = "";
			try
			{
				ret = My.MyProject.Computer.FileSystem.CombinePath(_pathDestinationLocal, "UpdateRenrorix.exe");
			}
			catch (Exception ex)
			{
			}
			return ret;
		}



		// ''' <summary>
		// ''' Evento per terminata lettura e salvataggio log scaricato da remoto su locale
		// ''' </summary>
		public void EventFinish(int nfiletodownload, int nfiledownloaded)
		{
			// The delegate is copied to a local before the null check, so a handler removed on
			// another thread between the check and the call cannot cause a null invocation.
			DownLoadFilesListFinishLogSavedEventHandler event1 = this.DownLoadFilesListFinishLogSaved;
			if (!(event1 == null))
			{
				event1(nfiletodownload, nfiledownloaded);
			}
		}

		// ''' <summary>
		// ''' Costruttore
		// ''' </summary>
		// ''' <param name="PathDestinationLocal">Path di destinazione dei file da scaricare in locale</param>
		public ClassUpdate(string PathDestinationLocal)
		{
			// The path is only stored; it is neither validated nor required to exist. Download
			// methods create folders under it as needed.
			try
			{
				_pathDestinationLocal = PathDestinationLocal;
			}
			catch (Exception ex)
			{
			}
		}

		// ''' <summary>
		// ''' Stacca il nome del server dall'url :es http://203.0.113.23/pippo/ntp/uno.xml ----> 203.0.113.23
		// ''' </summary>
		public static string GetServerName(string serverAddress)
		{
			string ret = null;
			try
			{
				string sResult;
				int pos;
				sResult = "";
				pos = -1;
				if (serverAddress.StartsWith("http://"))
				{
					string stemp = serverAddress.Substring("http://".Length);
					pos = stemp.IndexOf('/');
					if (pos >= 0)
					{
						sResult = stemp.Substring(0, pos);
						ret = sResult;
						return ret;
					}
					ret = serverAddress;
					return ret;
				}
				else
				{
					ret = serverAddress;
					return ret;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GetServerName", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return ret;
		}






		// ''' <summary>
		// ''' Scarica file manifesti
		// ''' </summary>
		// ''' <param name="lblDestPath">Label con testo destinazione scaricamento manifesto</param>
		// ''' <param name="lblDescDownload">Label con aggiornamento avanzamento scaricamento</param>
		// ''' <param name="pbarDownload">Progress bar avanzamento scaricamento</param>
		// ''' <returns>True=ok</returns>

		public bool DownloadManifestRenrorixFtdi()
		{
			bool ret = false;
			try
			{
				// The non-short-circuit & makes sure the FTDI manifest is attempted even when the
				// Renrorix one fails. The result is true only when both succeed. Null controls
				// mean that no label or bar is updated.
				ret = DownloadManifest(ClassManifest.enumTipo.Renrorix, null, null, null) & DownloadManifest(ClassManifest.enumTipo.Ftdi, null, null, null);
			}
			catch (Exception ex)
			{
			}
			return ret;
		}

		/// <summary>
		/// Chooses the server URL by type, shows the local target in lblDestPath, makes sure the
		/// root folder exists, and saves the manifest through ClassNet.DownloadFile. It returns
		/// true on success; on any exception it logs, shows a message box and returns false.
		/// </summary>
		public bool DownloadManifest(ClassManifest.enumTipo tipo, Label lblDestPath, Label lblDescDownload, SPB.SmoothProgressBar pbarDownload)
		{
			string urlFileRemoto;
			bool bret;
			try
			{
				// ftp su domino http
				urlFileRemoto = "";
				switch (tipo)
				{
					case ClassManifest.enumTipo.Renrorix:
						urlFileRemoto = ClassHTTP.ConnParams.HttpPath_Renrorix + NomeFileManifestRenrorix;
                        break;
					case ClassManifest.enumTipo.Ftdi:
						urlFileRemoto = ClassHTTP.ConnParams.HttpPath_FTDI + NomeFileManifestFtdi;
						break;
					default:
						// A type without a server path returns false before anything is logged or
						// created.
						bret = false;
						return bret;
				}


				Safe.Control.Text(nomeFileManifestLocal(tipo), lblDestPath);
				if (statuslog != null)
					statuslog.print("ClassUpdate.DownloadManifest: " + urlFileRemoto);
				ClassLog.Addtext("DownloadManifest: " + urlFileRemoto);
				// crea la directory di destinazione
				string dir = My.MyProject.Computer.FileSystem.GetParentPath(nomeFileManifestLocal(tipo));
				if (!(My.MyProject.Computer.FileSystem.DirectoryExists(dir)))
				{
					My.MyProject.Computer.FileSystem.CreateDirectory(dir);
				}
				//download
				int n = 0;
                // The returned count is only logged. The method reports success whenever no
                // exception escapes, whatever the count.
                n = ClassNet.DownloadFile(urlFileRemoto, nomeFileManifestLocal(tipo), lblDescDownload, pbarDownload, 0, true);
				ClassLog.Addtext(" (" + n.ToString() + " bytes) ok\r\n");
				ClassLog.Addtext("DownloadManifest: file local: " + nomeFileManifestLocal(tipo) + "\r\n");
				if (statuslog != null)
					statuslog.print("ClassUpdate.DownloadManifest: scaricati " + n.ToString() + " bytes");

				bret = true;

			}
			catch (Exception ex)
			{
				ClassLog.Addtext(" fail: " + ex.Message + "\r\n");
				MessageBox.Show(ex.Message, "DownloadManifest", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bret = false;
			}

			return bret;
		}


		// ''' <summary>
		// ''' Scarica uploader
		// ''' </summary>
		// ''' <param name="lblDestPath">Label con testo destinazione scaricamento Uploder</param>
		// ''' <param name="lblDescDownload">Label con aggiornamento avanzamento scaricamento</param>
		// ''' <param name="pbarDownload">Progress bar avanzamento scaricamento</param>
		public bool DownloadUploader(Label lblDestPath, Label lblDescDownload, SPB.SmoothProgressBar pbarDownload)
		{
			// Same sequence as DownloadManifest, but for the fixed updater executable in the
			// Renrorix server folder.
			string urlFileRemoto;
			string dir;
			int n;
			bool bret;
			try
			{
				// ftp su domino http
				urlFileRemoto = ClassHTTP.ConnParams.HttpPath_Renrorix + "UpdateRenrorix.exe";
				Safe.Control.Text("UpdateRenrorix.exe", lblDestPath);
				if (statuslog != null)
					statuslog.print("ClassUpdate.DownloadUploader: " + urlFileRemoto);
				ClassLog.Addtext("DownloadUploader: " + urlFileRemoto);

				// crea la directory di destinazione
				dir = My.MyProject.Computer.FileSystem.GetParentPath(nomeFileUploaderLocal());
				if (!(My.MyProject.Computer.FileSystem.DirectoryExists(dir)))
				{

					My.MyProject.Computer.FileSystem.CreateDirectory(dir);
				}

				//download
                n = ClassNet.DownloadFile(urlFileRemoto, nomeFileUploaderLocal(), lblDescDownload, pbarDownload, 0, true);
				ClassLog.Addtext(" (" + n.ToString() + " bytes) ok\r\n");
				ClassLog.Addtext("DownloadUploader: file local: " + nomeFileUploaderLocal() + "\r\n");
				if (statuslog != null)
					statuslog.print("ClassUpdate.DownloadUploader: scaricati " + n.ToString() + " bytes");


				bret = true;

			}
			catch (Exception ex)
			{
				ClassLog.Addtext(" fail: " + ex.Message + "\r\n");
				MessageBox.Show(ex.Message, "DownloadUploader", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bret = false;
			}

			return bret;
		}





		// ''' <summary>
		// ''' datactrl
		// ''' </summary>
		public class datactrl
		{
			/// <summary>
			/// One instance carries the controls and flags of a run as the single state object that
			/// ThreadPool hands to _downLoadFilesInManifestList.
			/// </summary>
			public SPB.SmoothProgressBar pbar;
			public Label lblPerc;
			public Label lblDesc;

			public Label lblDescDownload;
			public SPB.SmoothProgressBar pbarDownload;
			public bool DownloadManifestFile;
			public string lblDestPathLocalManifest = "";

			public Label lblFileDownl;
			public bool DownLoadUploader = false;

		}


		// ''' <summary>
		// ''' Ftp Download del manifesto
		// ''' </summary>
		public bool StartDownLoadFilesInManifestList(bool DownloadManifestFile, bool DownLoadUploader, System.Windows.Forms.Label lblPerc, System.Windows.Forms.Label lblDesc, SPB.SmoothProgressBar pbar, System.Windows.Forms.Label lblDescDownload, SPB.SmoothProgressBar pbarDownload, System.Windows.Forms.Label lblFileDownl)
		{
			// Returns false on every path, right after queuing. The work runs later on a pool
			// thread, and its outcome arrives through DownLoadFilesListFinish.
			datactrl e;
			try
			{
				// Cleared first so that a stop request left over from an earlier run does not
				// cancel this one.
				_exitCiclo = false;

				e = new datactrl();

				e.DownloadManifestFile = DownloadManifestFile;
				e.lblPerc = lblPerc;
				e.lblDesc = lblDesc;
				e.pbar = pbar;
				e.lblDescDownload = lblDescDownload;
				e.pbarDownload = pbarDownload;
				e.lblFileDownl = lblFileDownl;
				e.DownLoadUploader = DownLoadUploader;
				ThreadPool.QueueUserWorkItem(_downLoadFilesInManifestList, e);

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "DownLoadFilesInManifestList", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}
		/// <summary>
		/// Runs on a pool thread in a fixed order: manifests, then updater, then the file list. The
		/// results of the first two steps are ignored, so the list step reads whatever manifests
		/// are already on disk. The uploader receives lblDesc as its progress label and no
		/// destination label.
		/// </summary>
		public void _downLoadFilesInManifestList(object o)
		{
			datactrl pCtrl;
			try
			{
				pCtrl = (datactrl)o;

				if (pCtrl.DownloadManifestFile && !_exitCiclo)
					DownloadManifestRenrorixFtdi();

				if (pCtrl.DownLoadUploader && !_exitCiclo)
					DownloadUploader(null, pCtrl.lblDesc, pCtrl.pbarDownload);

				ScaricalistaFilesManifest(pCtrl);

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "_downLoadFilesInManifestList", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}


		// ''' <summary>
		// ''' Scaricamento files da lista manifesto
		// ''' Attenzione: viene considerato prima scarico poi copio
		// ''' </summary>
		private void ScaricalistaFilesManifest(datactrl pCtrl)
		{
			// Both loaders append into the same list through ref. FTDI entries get the FTDI
			// subfolder as their base. If _exitCiclo is already set, the list stays empty, yet
			// _downLoadFilesList still runs and raises the finish event with (0, 0).
			try
			{
				// lettura file manifest ....
				List<ClassManifest.classDataManifest> listDataManifest = new List<ClassManifest.classDataManifest>();
				Safe.Control.Text("Loading local manifest ..", pCtrl.lblPerc);

				if (!_exitCiclo)
				{
					ClassLog.Addtext("Creating file list from: \"" + nomeFileManifestLocal(ClassManifest.enumTipo.Renrorix) + "\"\r\n");
					ClassManifest.LoadManifestRenrorix(this[ClassManifest.enumTipo.Renrorix], nomeFileManifestLocal(ClassManifest.enumTipo.Renrorix), ref listDataManifest);
					ClassLog.Addtext("Creating file list from: \"" + nomeFileManifestLocal(ClassManifest.enumTipo.Ftdi) + "\"\r\n");
					ClassManifest.LoadManifestFtdi(this[ClassManifest.enumTipo.Ftdi], nomeFileManifestLocal(ClassManifest.enumTipo.Ftdi), true, ref listDataManifest);
				}
				ClassLog.Addtext("n° files in file manifest: " + listDataManifest.Count.ToString() + "\r\n");
 
                // scaricalista
                _downLoadFilesList(listDataManifest, pCtrl.lblPerc, pCtrl.lblDesc, pCtrl.pbar, pCtrl.lblDescDownload, pCtrl.pbarDownload, pCtrl.lblFileDownl, true);

                    // This logs the number of entries in the list, not the number actually
                    // downloaded; the loop may have stopped early or failed.
                    ClassLog.Addtext("Finish download: " + listDataManifest.Count.ToString() + " files\r\n");

            }
            catch (Exception ex)
            {
				ClassLog.Addtext("\r\nError: " + ex.Message + "\r\n");
				MessageBox.Show(ex.Message, "ScaricalistaFilesManifest", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }


		// ''' <summary>
		// ''' Crea direcory di download
		// ''' </summary>
		private void CreaDir(List<ClassManifest.classDataManifest> listDataManifest)
		{
			// Gathers the distinct pathDest values in first-seen order, then creates those that
			// are missing. For example, entries with paths A, A, B give the list A, B. The first
			// creation failure shows a message and skips every remaining folder, and later
			// downloads into those folders then fail.
			List<string> List_pathFile = new List<string>();

			try
			{
				// carica lista directory 
				int i;
				for (i = 0; i <= listDataManifest.Count - 1; i++)
				{
					if (List_pathFile.Count == 0 || List_pathFile.IndexOf(listDataManifest[i].pathDest) < 0)
					{
						List_pathFile.Add(listDataManifest[i].pathDest);
					}
				}
				int ndir;
				for (ndir = 0; ndir <= List_pathFile.Count - 1; ndir++)
				{
					if (!(My.MyProject.Computer.FileSystem.DirectoryExists(List_pathFile[ndir])))
					{
						try
						{
							My.MyProject.Computer.FileSystem.CreateDirectory(List_pathFile[ndir]);
						}
						catch (Exception ex2)
						{
							MessageBox.Show(ex2.Message, "Create Directory", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		// ''' <summary>
		// ''' Scarica i file della lista (no file manifest)
		// ''' </summary>
		// ''' <param name="listDataManifest">lista file</param>
		// ''' <param name="lblPerc">descrizione percentuale</param>
		// ''' <param name="pbar">progress bar download</param>
		// ''' <param name="lblDescDownload">descrizione avanzamento scaricamento</param>
		// ''' <param name="pbarDownload">progress bar avanzamento scaricamento</param>
		// ''' <param name="lblFileDownl">file scaricato </param>
		// ''' <param name="generaEventoFinish">se true genera l'evento di fine Downlpoad</param>
		public bool _downLoadFilesList(List<ClassManifest.classDataManifest> listDataManifest, Label lblPerc, Label lblDesc, SPB.SmoothProgressBar pbar, Label lblDescDownload, SPB.SmoothProgressBar pbarDownload, Label lblFileDownl, bool generaEventoFinish)
		{
			// ret stays false on every path. Callers learn the outcome from the counts in the
			// finish event.
			bool ret = false;
			int i = 0;
			int n = 0;
			int nFiles = 0;

			string nomefile;
			string size;


			string urlFileRemoto;
			string flocale;
			double perc;
			nomefile = "";
			size = "";

			try
			{
				// istanzia
				urlFileRemoto = "";
				flocale = "";
				perc = 0;


				// downlaod files

				// crea lista directory di download
				nFiles = listDataManifest.Count;
				//ProgressBar
				if (pbar != null)
				{
					// A 0..100 range lets the percentage be written straight into Value.
					pbar.Maximum = 100;
					pbar.Minimum = 0;
				}

				//label
				Safe.Control.Text(Strings.Format(0, "0.0") + " %", lblPerc);

				//progress bar avanz download
				Safe.Control.Visible(true, pbarDownload);

				//prelevo file /directory
				CreaDir(listDataManifest);


                // Files are processed one at a time in list order. An exception on any file leaves
                // the loop and skips the rest.
                for (i = 0; i <= nFiles - 1; i++)
                {

                    nomefile = listDataManifest[i].nomefileSource;
                    size = listDataManifest[i].size;
                    //' ftp su domino http
                    urlFileRemoto = listDataManifest[i].pathSource + listDataManifest[i].nomefileSource;
                    // The local file is pathDest combined with the name. The URL is pathSource
                    // concatenated directly with the name, so pathSource needs its own trailing
                    // slash.
                    flocale = My.MyProject.Computer.FileSystem.CombinePath(listDataManifest[i].pathDest, listDataManifest[i].nomefileSource);
                    Safe.Control.Text("Downloading: [" + (i + 1).ToString() + "/" + nFiles.ToString() + "] (" + size + "): " + nomefile + "...", lblDesc);
                    Safe.Control.Text(Path.GetFileNameWithoutExtension(nomefile), lblFileDownl);
                    ClassLog.Addtext("Downloading: " + nomefile + " .. ");

                    if (statuslog != null)
                        statuslog.print("ClassUpdate._downLoadFilesList: Downloading[" + (i + 1).ToString() + "/" + nFiles.ToString() + "] (" + size + "): " + nomefile + "...");


                    //' download
                    int sizeByte = listDataManifest[i].sizeByte;
                    // The expected size from the manifest is passed along with the URL and the
                    // local path.
                    int nBytes = ClassNet.DownloadFile(urlFileRemoto, flocale, lblDescDownload, pbarDownload, sizeByte, true);

                    if (statuslog != null)
                        statuslog.print("ClassUpdate._downLoadFilesList: Scaricati " + nBytes.ToString() + " bytes");
                    ClassLog.Addtext("ok   " + FormatBytes(nBytes) + "\r\n");
                    // n counts completed downloads only, so after an exception it holds the number
                    // of files that succeeded before the failure.
                    n = n + 1;


                    // progress message
                    if (nFiles != 0)
                        perc = 100.0 * (i + 1) / nFiles;
                    // Example with 3 files after the second: 100.0 * 2 / 3 = 66.67, shown as "66.7
                    // %", and the bar is set to Round(66.67) = 67. Because 100.0 is a double, the
                    // division is not an integer one.
                    Safe.Control.Text(Strings.Format(perc, "0.0") + " %", lblPerc);
                    if (pbar != null)
                        pbar.Value = (int)(Math.Round(perc));

                    // The stop flag is read only after a file has finished, so the file in
                    // progress always completes before the loop exits.
                    if (_exitCiclo == true)
                        break;


                }

				// 100 % is shown even after an early stop; the "Downloaded n of nFiles" text is
				// what shows a partial result.
				Safe.Control.Text(Strings.Format(100, "0.0") + " %", lblPerc);
				if (pbar != null)
					pbar.Value = 100;
				Safe.Control.Text("Downloaded " + n.ToString() + " of " + nFiles.ToString() + " files.", lblDesc);
				if (statuslog != null)
					statuslog.print("ClassUpdate._downLoadFilesList: Downloaded " + n.ToString() + " of " + nFiles.ToString() + " files.");



			} // try
			catch (Exception ex)
			{
				// nomefile still holds the name of the entry whose download threw.
				Safe.Control.Text("Error downloading " + nomefile + " " + ex.Message, lblDesc);
				ClassLog.Addtext("\r\nError downloading " + nomefile + " " + ex.Message + "\r\n");
				MessageBox.Show(ex.Message, "_downLoadFilesList", MessageBoxButtons.OK, MessageBoxIcon.Hand);

			}
			finally
			{
				// This always runs, so the per-file bar is hidden and the finish event fires after
				// success, an early stop or an error.
				Safe.Control.Visible(false, pbarDownload);
				if (generaEventoFinish)
				{
					DownLoadFilesListFinishEventHandler event1 = this.DownLoadFilesListFinish;
					if (!(event1 == null))
					{
						event1(nFiles, n);
					}
				}
			}

			return ret;
		}

		// ''' <summary>
		// ''' Formatta bytes->kb
		// ''' </summary>
		public string FormatBytes(Int32 bytesScaricati)
		{
			// Values below 1024 are shown as whole bytes; larger values are divided by 1024.0 and
			// rounded to whole units. For example, 3000 gives 2.93, shown as "3 Kb".
			string sResult;
			string ret = null;
			try
			{
				sResult = "";
				if (bytesScaricati < 1024.0)
				{
					sResult = Strings.Format(bytesScaricati, "0") + " bytes";
				}
				else
				{
					sResult = Strings.Format(bytesScaricati / 1024.0, "0") + " Kb";
				}
				ret = sResult;

			}
			catch (Exception ex)
			{
			}
			return ret;
		}



		// ''' <summary>
		// ''' Aggiunge file security
		// ''' </summary>
		private void AddFileSecurity(string fileName, string account, System.Security.AccessControl.FileSystemRights rights, System.Security.AccessControl.AccessControlType controlType)
		{
			// Reads the file's current ACL, adds one allow or deny rule for the account, and
			// writes the ACL back. Any failure is swallowed and leaves the file as it was.
			try
			{
				// Get a FileSecurity object that represents the
				// current security settings.
				FileSecurity fSecurity = File.GetAccessControl(fileName);

				// Add the FileSystemAccessRule to the security settings. 
				fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));

				// Set the new access settings.
				File.SetAccessControl(fileName, fSecurity);

			}
			catch (Exception ex)
			{
			}

		}


		// ''' <summary>
		// ''' Determina se il programma deve essere aggornato
		// ''' </summary>
		private bool IsDaAggiornare(ClassManifest.enumTipo tipo)
		{
			// Reads the local manifest in groups of three lines: name, version, and a third line
			// that is discarded. It then compares each listed file's assembly version against the
			// manifest and returns true at the first difference. A read error shows a message and
			// returns false.
			string smcp;
			string stemp;
			string sver;
			List<string> ListNomeFile;
			List<string> ListVersione;
			bool ret = false;
			FileStream fs;
			StreamReader sr;

			smcp = "";
			stemp = "";
			sver = "";

			ListNomeFile = new List<string>();
			ListVersione = new List<string>();
			try
			{

				// FileShare.ReadWrite lets the manifest be read even while another handle has it
				// open for writing.
				fs = new FileStream(nomeFileManifestLocal(tipo), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				using (fs)
				{
					sr = new StreamReader(fs);
					using (sr)
					{
						while ((!sr.EndOfStream))
						{
							// A file that ends inside a group of three lines reads the missing ones as empty.
							stemp = (sr.ReadLine() ?? "").Trim();
							sver = (sr.ReadLine() ?? "").Trim();
							sr.ReadLine();
							// Empty names and names starting with a digit or '-' are skipped,
							// together with the version line of their group.
							if (stemp != null && stemp != "" && !char.IsDigit(stemp[0]) && stemp[0].ToString() != "-" )
							{ //non commento!!
								ListNomeFile.Add(stemp);
								ListVersione.Add(sver);
							}

						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error reading file manifest: \r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			try
			{
				string nomefile = "";
				int i;
				for (i = 0; i <= ListNomeFile.Count - 1; i++)
				{
					// Listed files are resolved against the application's own folder, not against
					// _pathDestinationLocal.
					nomefile = LibDownloadRenrorix.My.MyProject.Application.Info.DirectoryPath + "\\" + ListNomeFile[i];
					if (GetVersion(nomefile, ref smcp, ref stemp) == true)
						if ((smcp != ListVersione[i])) // true se versione diversa
						{
							ret = true;
							break;
						}
				}


				return ret;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error getting file version: \r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}


		// ''' <summary>
		// ''' Restituisce la versione dil file 
		// ''' </summary>
		public bool GetVersion(string fileName, ref string versione, ref string errMsg)
		{
			// The version comes from Assembly.LoadFrom, which loads the file into the current
			// process. A file that is not a loadable assembly returns false, with the exception
			// text in errMsg. Version.ToString gives the four-part form.
			Assembly assembly = null;
			versione = "";
			errMsg = "";
			try
			{
				try
				{
					assembly = Assembly.LoadFrom(fileName);
				}
				catch (Exception ex)
				{
					errMsg = ex.Message;
					return false;
				}

				if ((assembly == null))
				{
					errMsg = "Invalid assembly";
					return false;
				}

				versione = assembly.GetName().Version.ToString();
				return true;
			}
			catch (Exception ex2)
			{
				MessageBox.Show("GetVersion: \r\n" + ex2.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}

		// ''' <summary>
		// ''' Avvia il download degli aggionamenti
		// ''' </summary>
		// ''' <param name="statuslog">status log</param>
		public bool StartDownload(ClassLogStatusLabel statuslog)
		{
			// statuslog is stored before the dialog is created, so download methods reached while
			// the dialog is open can print to it. ShowDialog blocks until the dialog closes, and
			// the method returns false either way.
			DialogUpdate dlgupdate;
			try
			{
				this.statuslog = statuslog;
				dlgupdate = new DialogUpdate(this);
				dlgupdate.ShowDialog();

			}
			catch (Exception ex)
			{
				MessageBox.Show("StartUpdate: \r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}



	}




}
