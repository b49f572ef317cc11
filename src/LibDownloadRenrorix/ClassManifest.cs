/*
 * Builds and reads semicolon-separated manifest files that list the files in a folder.
 * CreaManifestRenrorixFtdi scans a source folder and writes one line per file into
 * ManifestRenrorix.ini or ManifestFtdi.ini in that same folder, optionally echoing each line into
 * a ListBox. Each line holds the name, the UTC write time from GetTimeStr, the size and the
 * product version. LoadManifestRenrorix and LoadManifestFtdi parse such a file back into
 * classDataManifest records, adding an HTTP source path from ClassHTTP.ConnParams and a
 * caller-given destination folder. StringToDate turns the time text back into a DateTime, and most
 * errors are caught and reported by message box instead of thrown.
 */
using LibHTTP;
using LibLog;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
namespace LibDownloadRenrorix
{
	public class ClassManifest
	{
		/// <summary>
		/// One parsed manifest row; only the two Load methods fill it, and every string starts
		/// empty rather than null.
		/// </summary>
		public class classDataManifest
		{
			public string nomefileSource;

			public string pathSource;

			public string pathDest;

			/// <summary>
			/// Text in GetTimeStr's "dd/MM/yyyy_HH:mm:ss" form, which StringToDate can parse back.
			/// </summary>
			public string data_ora;

			/// <summary>
			/// Keeps the text as written, such as "1234 bytes"; sizeByte holds the number before
			/// the first space.
			/// </summary>
			public string size;

			/// <summary>
			/// An int, so a size above int.MaxValue makes the conversion throw and fails the whole
			/// load.
			/// </summary>
			public int sizeByte;

			public string productVersion;

			/// <summary>
			/// Set only by LoadManifestFtdi, from the text after "_v" in the file name.
			/// </summary>
			public string sourceNomeFileVers;

			public classDataManifest()
			{
				nomefileSource = "";
				pathSource = "";
				pathDest = "";
				data_ora = "";
				size = "";
				sizeByte = 0;
				productVersion = "";
				sourceNomeFileVers = "";
			}
		}

		/// <summary>
		/// Selects which of the two manifest file names is used.
		/// </summary>
		public enum enumTipo
		{
			Renrorix = 0,
			Ftdi = 1
		}

		[DebuggerNonUserCode]
		public ClassManifest()
		{
		}

		/// <summary>
		/// Returns null for any value outside Renrorix and Ftdi, so callers must check before using the
		/// path.
		/// </summary>
		public static string GetPathManifest(ClassManifest.enumTipo tipo)
		{
			string result = null;
			try
			{
				switch (tipo)
				{
				case enumTipo.Renrorix:
					// If GetPathDownload throws, the exception is swallowed and null is returned.
					result = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.CombinePath(LibPaths.ClassPATH.GetPathDownload(), "ManifestRenrorix.ini");
					break;
				case enumTipo.Ftdi:
					result = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.CombinePath(LibPaths.ClassPATH.GetPathDownload(), "ManifestFtdi.ini");
					break;
				}
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		/// <summary>
		/// Returns false when the folder holds no other files or when any step throws; in the throw
		/// case the error is also shown. FileSystem.GetFiles lists only the top level of the
		/// folder, so subfolders are not included.
		/// </summary>
		public static bool CreaManifestRenrorixFtdi(string PathSourceServer, ClassManifest.enumTipo tipo, ListBox lstBox)
		{
			try
			{
				List<string> list = new List<string>();
				if (lstBox != null)
				{
					lstBox.Items.Clear();
				}
				using (IEnumerator<string> enumerator = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetFiles(PathSourceServer).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string current = enumerator.Current;
						// Any file whose path contains a manifest name is left out, so a manifest
						// already in the folder is never listed in the next one.
						if (current.IndexOf("ManifestRenrorix.ini") < 0 && current.IndexOf("ManifestFtdi.ini") < 0)
						{
							list.Add(current);
						}
					}
				}
				// With nothing to list, no manifest is written, so any manifest already in the
				// folder stays unchanged.
				if (list.Count == 0)
				{
					if (lstBox != null)
					{
						lstBox.Items.Add("no files!");
					}
					return false;
				}
				string dataOra = "";
				string contenuto = "";
				string dimensione = "";
				for (int i = 0; i < list.Count; i = checked(i + 1))
				{
					dataOra = ClassManifest.GetTimeStr(list[i]);
					string fileVersion = FileVersionInfo.GetVersionInfo(list[i]).FileVersion;
					string productVersion = FileVersionInfo.GetVersionInfo(list[i]).ProductVersion;
					// Files without version resources give null here, which becomes an empty
					// field.
					if (fileVersion == null)
					{
						fileVersion = "";
					}
					if (productVersion == null)
					{
						productVersion = "";
					}
					// Format "0" prints the whole byte count, so a length of 1234 becomes "1234
					// bytes".
					dimensione = Strings.Format(LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetFileInfo(list[i]).Length, "0") + " bytes";
					if (lstBox != null)
					{
						lstBox.Items.Add(LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetName(list[i]) + " " + dataOra + " [" + dimensione + "] " + productVersion);
					}
					// Each line always has four fields, for example "a.dll;<time>;1234 bytes;
					// 1.0". This meets the loaders' need for more than three fields, and they trim
					// the space before the version.
					contenuto = contenuto + LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetName(list[i]) + ";" + dataOra + ";" + dimensione + "; " + productVersion + "\r\n";
				}
				// Any tipo other than Ftdi ends up writing ManifestRenrorix.ini.
				string fileManifest = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.CombinePath(PathSourceServer, "ManifestRenrorix.ini");
				if (tipo != ClassManifest.enumTipo.Renrorix)
				{
					if (tipo == ClassManifest.enumTipo.Ftdi)
					{
						fileManifest = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.CombinePath(PathSourceServer, "ManifestFtdi.ini");
					}
				}
				else
				{
					fileManifest = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.CombinePath(PathSourceServer, "ManifestRenrorix.ini");
				}
				// Append is false, so the manifest is fully replaced on each run.
				LibDownloadRenrorix.My.MyProject.Computer.FileSystem.WriteAllText(fileManifest, contenuto, false);
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "CreaManifest", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}

		/// <summary>
		/// Uses the UTC write time, with each part padded to two digits, so day 5 and hour 7 give
		/// "05" and "07". On error it shows a message and returns null.
		/// </summary>
		public static string GetTimeStr(string nomeFile)
		{
			string result = null;
			try
			{
				FileInfo fileInfo = new FileInfo(nomeFile);
				DateTime lastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
				result = Strings.Format(lastWriteTimeUtc.Day, "00") + "/" + Strings.Format(lastWriteTimeUtc.Month, "00") + "/" + Strings.Format(lastWriteTimeUtc.Year, "00") + "_" + Strings.Format(lastWriteTimeUtc.Hour, "00") + ":" + Strings.Format(lastWriteTimeUtc.Minute, "00") + ":" + Strings.Format(lastWriteTimeUtc.Second, "00");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GetTimeStr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return result;
		}

		/// <summary>
		/// Appends to List and creates it when null; it never clears existing entries. Opening with
		/// FileShare.ReadWrite lets the file be read while another process has it open for writing.
		/// Any parse error stops the loop, keeps the rows added so far in List, and returns false.
		/// </summary>
		public static bool LoadManifestRenrorix(string pathdest, string nomeFileManifest, ref List<ClassManifest.classDataManifest> List)
		{
			bool result;
			try
			{
				string riga = "";
				if (List == null)
				{
					List = new List<ClassManifest.classDataManifest>();
				}
				using (FileStream fileStream = new FileStream(nomeFileManifest, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					using (StreamReader streamReader = new StreamReader(fileStream))
					{
						checked
						{
							while (!streamReader.EndOfStream)
							{
								riga = streamReader.ReadLine();
								if (riga != null)
								{
									riga = riga.Trim();
									// Blank lines and lines without ';' are skipped, and so are
									// lines with fewer than four fields.
									if (Operators.CompareString(riga, "", false) != 0 && riga.IndexOf(";") >= 0)
									{
										string[] campi = riga.Split(new char[]
										{
											';'
										});
										if (campi != null && campi.Length > 3)
										{
											ClassManifest.classDataManifest classDataManifest = new ClassManifest.classDataManifest();
											if (campi.Length > 0)
											{
												classDataManifest.nomefileSource = campi[0].Trim();
											}
											if (campi.Length > 1)
											{
												classDataManifest.data_ora = campi[1].Trim();
											}
											if (campi.Length > 2)
											{
												classDataManifest.size = campi[2].Trim();
												// "1234 bytes" splits to "1234", which becomes 1234.
												// A non-numeric first word throws and ends the load.
												classDataManifest.sizeByte = Conversions.ToInteger(classDataManifest.size.Split(new char[]
												{
													' '
												})[0]);
											}
											if (campi.Length > 3)
											{
												classDataManifest.productVersion = campi[3].Trim();
											}
											// Every row gets the same Renrorix HTTP base path; the
											// file name is kept separately in nomefileSource.
											classDataManifest.pathSource = ClassHTTP.ConnParams.HttpPath_Renrorix;
											classDataManifest.pathDest = pathdest;
											// Only rows naming a single plain file are kept, so a
											// name with a path separator or ".." is dropped.
											if (ClassManifest.IsNomeFileSemplice(classDataManifest.nomefileSource))
											{
												List.Add(classDataManifest);
											}
										}
									}
								}
							}
						}
					}
				}
				result = true;
				return result;
			}
			catch (Exception ex)
			{
				ClassLog.Addtext("LoadManifest: \"" + ex.Message + "\"\r\n");
				MessageBox.Show(ex.Message, "LoadManifest", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			result = false;
			return result;
		}

		/// <summary>
		/// Works like LoadManifestRenrorix, but takes the FTDI source path, extracts a version from the
		/// file name, and can skip files that already exist in pathdest.
		/// </summary>
		public static bool LoadManifestFtdi(string pathdest, string nomeFileManifest, bool ControllaIfExitLocal, ref List<ClassManifest.classDataManifest> List)
		{
			bool result;
			try
			{
				string riga = "";
				if (List == null)
				{
					List = new List<ClassManifest.classDataManifest>();
				}
				using (FileStream fileStream = new FileStream(nomeFileManifest, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					using (StreamReader streamReader = new StreamReader(fileStream))
					{
						checked
						{
							while (!streamReader.EndOfStream)
							{
								riga = streamReader.ReadLine();
								if (riga != null)
								{
									riga = riga.Trim();
									if (Operators.CompareString(riga, "", false) != 0 && riga.IndexOf(";") >= 0)
									{
										string[] campi = riga.Split(new char[]
										{
											';'
										});
										if (campi != null && campi.Length > 3)
										{
											ClassManifest.classDataManifest classDataManifest = new ClassManifest.classDataManifest();
											if (campi.Length > 0)
											{
												classDataManifest.nomefileSource = campi[0].Trim();
												// Only the first "_v" counts. For "tool_v1.2.zip",
												// the name without its extension is "tool_v1.2", so
												// the version is "1.2".
												if (campi[0].IndexOf("_v") >= 0)
												{
													string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(campi[0]);
													int idxVers = fileNameWithoutExtension.IndexOf("_v");
													if (idxVers >= 0)
													{
														string versione = fileNameWithoutExtension.Substring(idxVers + 2);
														classDataManifest.sourceNomeFileVers = versione;
													}
												}
											}
											if (campi.Length > 1)
											{
												classDataManifest.data_ora = campi[1].Trim();
											}
											if (campi.Length > 2)
											{
												classDataManifest.size = campi[2].Trim();
												classDataManifest.sizeByte = Conversions.ToInteger(classDataManifest.size.Split(new char[]
												{
													' '
												})[0]);
											}
											if (campi.Length > 3)
											{
												classDataManifest.productVersion = campi[3].Trim();
											}
											classDataManifest.pathSource = ClassHTTP.ConnParams.HttpPath_FTDI;
											classDataManifest.pathDest = pathdest;
											// Names that fail the check are dropped, the same as
											// in LoadManifestRenrorix.
											if (!ClassManifest.IsNomeFileSemplice(classDataManifest.nomefileSource))
											{
											}
											else if (ControllaIfExitLocal)
											{
												// When ControllaIfExitLocal is true, a row is kept
												// only if pathDest has no file of that name yet.
												// This leaves just the files still to be downloaded.
												string fileDest = LibDownloadRenrorix.My.MyProject.Computer.FileSystem.CombinePath(classDataManifest.pathDest, classDataManifest.nomefileSource);
												if (!LibDownloadRenrorix.My.MyProject.Computer.FileSystem.FileExists(fileDest))
												{
													List.Add(classDataManifest);
												}
											}
											else
											{
												List.Add(classDataManifest);
											}
										}
									}
								}
							}
						}
					}
				}
				result = true;
				return result;
			}
			catch (Exception ex)
			{
				ClassLog.Addtext("LoadManifestFtdi: \"" + ex.Message + "\"\r\n");
				MessageBox.Show(ex.Message, "LoadManifestFtdi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			result = false;
			return result;
		}

		/// <summary>
		/// Rejects null or empty names, names with characters that are invalid in file names (such
		/// as path separators), and the names "." and "..".
		/// </summary>
		private static bool IsNomeFileSemplice(string nome)
		{
			return !string.IsNullOrEmpty(nome) && nome.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && nome != "." && nome != "..";
		}

		/// <summary>
		/// Reverses GetTimeStr by splitting on '_' into a date part ordered day/month/year and a
		/// time part ordered hour:minute:second. The DateTime it builds has an unspecified Kind
		/// even though GetTimeStr wrote UTC values.
		/// </summary>
		public static DateTime StringToDate(string str)
		{
			DateTime data = default(DateTime);
			try
			{
				string[] parti = str.Split(new char[]
				{
					'_'
				});
				if (parti != null && parti.Length >= 2)
				{
					string[] campiData = parti[0].Split(new char[]
					{
						'/'
					});
					string[] campiOra = parti[1].Split(new char[]
					{
						':'
					});
					data = new DateTime(Conversions.ToInteger(campiData[2]), Conversions.ToInteger(campiData[1]), Conversions.ToInteger(campiData[0]), Conversions.ToInteger(campiOra[0]), Conversions.ToInteger(campiOra[1]), Conversions.ToInteger(campiOra[2]));
				}
				else
				{
					// Text with no '_' gives the current local time rather than an error.
					data = DateAndTime.Now;
				}
			}
			catch (Exception ex)
			{
				// A malformed date shows a message and returns DateTime.MinValue, the default
				// value.
				MessageBox.Show(ex.Message, "StringToDate", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return data;
		}
	}
}
