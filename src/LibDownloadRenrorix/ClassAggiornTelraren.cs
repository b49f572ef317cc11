/*
 * Decides which program files need updating and copies them from the download folder into the
 * Renrorix install folder, using two semicolon-separated manifests. IsAlmenoUnFileDaAggiornare
 * drives the check: it reads both manifests into the two public list fields, then each
 * CreaListaFileDaAggiornare method replaces its list with only the entries that still need
 * updating. Renrorix entries are kept when the installed file is missing or carries an older
 * four-part product version; FTDI entries are kept when the file is missing from the FTDI
 * subfolder of the download folder or the versions taken from the file names differ.
 * CopyFilesFromListManifest copies whatever the Renrorix list holds at that moment, so running the
 * check first limits the copy to the filtered files. Progress and results are written to a log
 * TextBox through the Safe helpers.
 */
using LibPaths;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using SPB;
using System.Diagnostics;

namespace LibDownloadRenrorix
{
    /// <summary>
    /// Holds the two manifest lists as shared state between its methods: the Get methods fill them,
    /// the Crea methods overwrite them with filtered copies, and CopyFilesFromListManifest reads
    /// the Renrorix one.
    /// </summary>
    public class ClassAggiornTelraren
    {
        /// <summary>
        /// One manifest line split into text fields: file name, the date and time parts of the
        /// second field, the length and product version as written, and for FTDI entries the
        /// version taken from the file name. Every field starts as an empty string, so an entry
        /// whose line lacked a part still never holds null.
        /// </summary>
        public class classDataFileManifest
        {
            public string nomefile;
            public string data;
            public string ora;
            public string lengthBytes;
            public string fileProductVersion;
            public string fileNameVersion;
            public classDataFileManifest()
            {
                nomefile = "";
                data = "";
                ora = "";
                lengthBytes = "";
                fileProductVersion = "";
                fileNameVersion = "";
            }
        }
        /// <summary>
        /// Filled by GetFileListSourceFromManifestRenrorix, replaced by
        /// CreaListaFileDaAggiornareRenrorix with only the files to update, and read by
        /// CopyFilesFromListManifest; null until the first load.
        /// </summary>
        public List<classDataFileManifest> ListaFileSourceManifestRenrorix;
        /// <summary>
        /// Filled by GetFileListSourceFromManifestFtdi and replaced by
        /// CreaListaFileDaAggiornareFtdi with the entries to update; null until the first load.
        /// </summary>
        public List<classDataFileManifest> ListaFileSourceManifestFtdi;

        /// <summary>
        /// Rebuilds the Renrorix list from its manifest each time it is called; on any read error it
        /// logs the message and returns null while the field keeps whatever had been added so far.
        /// </summary>
        public List<classDataFileManifest> GetFileListSourceFromManifestRenrorix(ref string ServerSoftwareVersion, TextBox log)
        {
            // Declared outside the try so the catch block can still name the manifest in its log
            // line; it stays empty if finding the path itself fails.
            string manifest = "";
            try
            {
                string lettura = "";
                int cc = 0;
                manifest = ClassManifest.GetPathManifest(ClassManifest.enumTipo.Renrorix);
                Safe.Textbox.AppendText("Load file: " + manifest + "\r\n", log);
                // A new list on every call, so calling the method again never piles up duplicate
                // entries from an earlier read.
                ListaFileSourceManifestRenrorix = new List<classDataFileManifest>();
                
                using (StreamReader sr = new StreamReader(manifest))
                {
                    while (!sr.EndOfStream)
                    {
                        lettura = sr.ReadLine();
                        // Empty lines are skipped before any parsing.
                        if (lettura != null && Operators.CompareString(lettura, "", false) != 0)
                        {
                            if (lettura.IndexOf(';') >= 0)
                            {
                                string[] Info = lettura.Split(';');
                                // Lines without a semicolon or with fewer than four fields are
                                // dropped silently; fields after the fourth are ignored.
                                if (Info != null && Info.Length >= 4)
                                {
                                    classDataFileManifest item = new classDataFileManifest();
                                    item.nomefile = Info[0];
                                    // The second field is split at underscores: a value "D_T"
                                    // gives data "D" and ora "T". Without an underscore both stay
                                    // empty; any segment after the second is ignored.
                                    if (Info[1].IndexOf('_') >= 0)
                                    {
                                        item.data = Info[1].Split('_')[0];
                                        item.ora = Info[1].Split('_')[1];
                                    }
                                    item.lengthBytes = Info[2];
                                    item.fileProductVersion = Info[3];
                                    // Excluded files such as the updater itself never enter the
                                    // list, so they are neither compared nor copied and cannot set
                                    // the server version.
                                    if (EscludeFileSpeciali(item.nomefile, log))
                                    {
                                        cc += 1;
                                        Safe.Textbox.AppendText("GetFileListSourceFromManifestRenrorix: " + cc + ") : " + item.nomefile + " " + item.fileProductVersion + "\r\n", log);

                                        ListaFileSourceManifestRenrorix.Add(item);

                                        // Any entry whose name contains "renrorix.exe", ignoring case,
                                        // sets the reported server version; if several match, the
                                        // last one in the file wins.
                                        if (item.nomefile.ToLower().IndexOf("Renrorix.exe".ToLower()) >= 0)
                                        {
                                            ServerSoftwareVersion = item.fileProductVersion;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Only the file name of the manifest path is printed, followed by the number of
                // entries kept.
                Safe.Textbox.AppendText("n° files in manifest: " + My.MyProject.Computer.FileSystem.GetName(manifest) + " " + ListaFileSourceManifestRenrorix.Count + "\r\n", log);
                return ListaFileSourceManifestRenrorix;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing manifest, is logged with the exception message
                // and reported to the caller as null.
                Safe.Textbox.AppendText("GetFileListSource: " + My.MyProject.Computer.FileSystem.GetName(manifest) + " " + ex.Message + "\r\n", log);
                return null;
            }
        }

        /// <summary>
        /// Takes the text after the first "_v" in the name without extension: "driver_v2.12.zip"
        /// gives "2.12"; a name without "_v" gives an empty string.
        /// </summary>
        private string NomeFileToVer(string nomefile)
        {
            try
            {
                int i = -1;
                string nome = Path.GetFileNameWithoutExtension(nomefile);
                i = nome.IndexOf("_v");
                if (i >= 0)
                {
                    // Skips the two characters of the "_v" marker itself.
                    return nome.Substring(i + 2);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                // Any exception while parsing the name yields the same empty result as a name
                // without the marker.
                return "";
            }
        }

        /// <summary>
        /// Preleva i nomi dei file del manifest FTDI
        /// </summary>
        public List<classDataFileManifest> GetFileListSourceFromManifestFtdi(TextBox log)
        {
            string manifest = "";
            try
            {
                string lettura = "";
                int cc = 0;
                manifest = ClassManifest.GetPathManifest(ClassManifest.enumTipo.Ftdi);
                Safe.Textbox.AppendText("Load file: " + manifest + "\r\n", log);
                // Rebuilt on every call, as for the Renrorix list; a failure part way leaves the
                // entries read so far in the field.
                ListaFileSourceManifestFtdi = new List<classDataFileManifest>();
                using (StreamReader sr = new StreamReader(manifest))
                {
                    while (!sr.EndOfStream)
                    {
                        lettura = sr.ReadLine();
                        if (lettura != null && Operators.CompareString(lettura, "", false) != 0)
                        {
                            if (lettura.IndexOf(';') >= 0)
                            {
                                string[] Info = lettura.Split(';');
                                // Same line format and the same rules for short or semicolon-free
                                // lines as the Renrorix manifest.
                                if (Info != null && Info.Length >= 4)
                                {
                                    classDataFileManifest item = new classDataFileManifest();
                                    item.nomefile = Info[0];
                                    if (Info[1].IndexOf('_') >= 0)
                                    {
                                        item.data = Info[1].Split('_')[0];
                                        item.ora = Info[1].Split('_')[1];
                                    }
                                    item.lengthBytes = Info[2];
                                    item.fileProductVersion = Info[3];
                                    // Unlike the Renrorix list, FTDI entries pass no exclusion
                                    // check and also record the version written in their file
                                    // name.
                                    item.fileNameVersion = NomeFileToVer(Info[0]);
                                    cc += 1;
                                    Safe.Textbox.AppendText(cc + ") : " + item.nomefile + " " + item.fileProductVersion + "\r\n", log);

                                    ListaFileSourceManifestFtdi.Add(item);
                                }
                            }
                        }
                    }
                }
                Safe.Textbox.AppendText("n° files in manifest: " + My.MyProject.Computer.FileSystem.GetName(manifest) + " " + ListaFileSourceManifestFtdi.Count + "\r\n", log);
                return ListaFileSourceManifestFtdi;
            }
            catch (Exception ex)
            {
                // Errors are logged with only the manifest file name and return null to the
                // caller.
                Safe.Textbox.AppendText("GetFileListSource: " + My.MyProject.Computer.FileSystem.GetName(manifest) + " " + ex.Message + "\r\n", log);
                return null;
            }
        }

        /// <summary>
        /// copy file from download folder to destination path
        /// </summary>
        public bool CopyFilesFromListManifest(TextBox log, SmoothProgressBar progbar, Control stato)
        {
            // Declared outside the try so the error message can show which copy failed.
            string src = "";
            string dst = "";
            try
            {
                int cc = 0;
                double perc = 0;
                Safe.Control.Text("Copying..\r\n", stato);
                progbar.Value = 0;
                // With no list loaded the bar gets a maximum of zero and the loop below is
                // skipped.
                progbar.Maximum = ListaFileSourceManifestRenrorix != null ? ListaFileSourceManifestRenrorix.Count : 0;
                progbar.Step = 1;
                Safe.Control.Visible(true, progbar);

                Safe.Textbox.AppendText("Date: " + DateAndTime.Now.ToString() + "\r\n", log);
                if (ListaFileSourceManifestRenrorix != null)
                {
                    if (ListaFileSourceManifestRenrorix.Count > 0)
                    {
                        Safe.Textbox.AppendText("Destination path: " + ClassPATH.GetLastPathRenrorix() + "\r\n", log);
                    }
                    int loopTo = ListaFileSourceManifestRenrorix.Count - 1;
                    // Files are copied in list order; if one fails, those before it stay copied
                    // and the rest are not attempted.
                    for (int i = 0; i <= loopTo; i++)
                    {
                        cc += 1;
                        if (ListaFileSourceManifestRenrorix.Count != 0)
                        {
                            // Percentage of files done including the current one: with 3 files,
                            // the first gives 100*1/3 = 33.3 and the last 100.
                            perc = (100 * cc) / (double)ListaFileSourceManifestRenrorix.Count;
                        }
                        // Only the file name part of the manifest entry is used; the source is
                        // always the download folder and the destination the Renrorix install folder.
                        src = My.MyProject.Computer.FileSystem.GetName(ListaFileSourceManifestRenrorix[i].nomefile);
                        // The destination is the Renrorix install folder joined with the bare file
                        // name.
                        dst = My.MyProject.Computer.FileSystem.CombinePath(ClassPATH.GetLastPathRenrorix(), src);
                        src = My.MyProject.Computer.FileSystem.CombinePath(ClassPATH.GetPathDownload(), src);

                        Safe.Control.Text(Strings.Format(perc, "0.0") + "% (" + cc + "/" + ListaFileSourceManifestRenrorix.Count + ")  coping ... " + src, stato);
                        // Reads the source file's last write time before copying, so a missing
                        // source file already fails here.
                        Safe.Textbox.AppendText("Copy : (" + Strings.Format(perc, "0.0") + "% : " + cc + "/" + ListaFileSourceManifestRenrorix.Count + ") " + src + " \"" + My.MyProject.Computer.FileSystem.GetFileInfo(src).LastWriteTime.ToString() + "\" ... ", log);
                        // Overwrites an existing destination file.
                        My.MyProject.Computer.FileSystem.CopyFile(src, dst, true);
                        Safe.Textbox.AppendText("ok \r\n", log);
                        progbar.PerformStep();
                    }
                    Safe.Control.Text("Copied " + ListaFileSourceManifestRenrorix.Count + " files.", stato);
                }
                // Also returns true when no list was loaded, with nothing copied.
                return true;
            }
            catch (Exception ex)
            {
                // The message names both paths so the user can see which file stopped the copy;
                // the method then returns false.
                string mex = "Source: " + src + "\r\nDest. : " + dst + "\r\n" + ex.Message;
                Safe.Textbox.AppendText(mex + "\r\n", log);
                MessageBox.Show(mex, "CopyFilesFromListManifest", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Crea la lista dei file da aggionare
        /// </summary>
        public bool CreaListaFileDaAggiornareFtdi(TextBox log)
        {
            try
            {
                string NomeFileToUpload = "";
                string FileDestinazione = "";
                bool AlmenoUnFileDaAggiornare = false;
                string versioneDest = "";
                string versioneManifest = "";
                // Collects the entries to keep; it replaces the field only after the whole list
                // has been checked.
                List<classDataFileManifest> ListaTemp = new List<classDataFileManifest>();
                int i3 = 0;

                if (ListaFileSourceManifestFtdi != null)
                {
                    int loopTo = ListaFileSourceManifestFtdi.Count - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        Safe.Textbox.AppendText("Create file list to upload ...\r\n", log);
                        NomeFileToUpload = My.MyProject.Computer.FileSystem.GetName(ListaFileSourceManifestFtdi[i].nomefile);
                        // FTDI files are looked for in the FTDI subfolder of the download folder,
                        // not in the install folder.
                        FileDestinazione = My.MyProject.Computer.FileSystem.CombinePath(ClassPATH.GetPathDownload(), "FTDI");
                        FileDestinazione = My.MyProject.Computer.FileSystem.CombinePath(FileDestinazione, NomeFileToUpload);
                        // Both versions come from file names through NomeFileToVer, and the
                        // destination path ends in the same file name as the manifest entry.
                        versioneManifest = NomeFileToVer(NomeFileToUpload);
                        versioneDest = NomeFileToVer(FileDestinazione);

                        // A file missing from the FTDI folder is always kept for update.
                        if (My.MyProject.Computer.FileSystem.FileExists(FileDestinazione))
                        {
                            // Versions are compared as text ignoring case, not numerically; any
                            // difference keeps the entry.
                            if (Operators.CompareString(versioneManifest.ToUpper(), versioneDest.ToUpper(), false) != 0)
                            {
                                i3 += 1;
                                ListaTemp.Add(ListaFileSourceManifestFtdi[i]);
                                Safe.Textbox.AppendText("(" + i3 + ")" + ListaFileSourceManifestFtdi[i].nomefile + " " + ListaFileSourceManifestFtdi[i].fileNameVersion + ". ver. file versioneManifest=" + versioneManifest + " <> ver. file dest. =" + versioneDest + "\r\n", log);
                            }
                            else
                            {
                                Safe.Textbox.AppendText("  FTDi file with version =, then esclude " + ListaFileSourceManifestFtdi[i].nomefile + " " + ListaFileSourceManifestFtdi[i].fileProductVersion + ". ver. file versioneManifest=" + versioneManifest + " = ver. file dest. =" + versioneDest + "\r\n", log);
                            }
                        }
                        else
                        {
                            i3 += 1;
                            ListaTemp.Add(ListaFileSourceManifestFtdi[i]);
                            Safe.Textbox.AppendText("(" + i3 + ")" + ListaFileSourceManifestFtdi[i].nomefile + " " + ListaFileSourceManifestFtdi[i].fileProductVersion + ". File not exist.\r\n", log);
                        }
                    }
                    // From here on the field holds only the entries to update.
                    ListaFileSourceManifestFtdi = ListaTemp;
                    if (ListaTemp.Count > 0)
                    {
                        AlmenoUnFileDaAggiornare = true;
                        Safe.Textbox.AppendText("n° files to upload=" + ListaTemp.Count + "\r\n", log);
                    }
                    else
                    {
                        AlmenoUnFileDaAggiornare = false;
                        Safe.Textbox.AppendText("No files to upldoad!\r\n", log);
                    }
                    return AlmenoUnFileDaAggiornare;
                }
                else
                {
                    // With no FTDI list loaded the method reports that there is something to
                    // update.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and reported as nothing to update; the list
                // field is left as it was.
                MessageBox.Show(ex.Message, "CreaListaFileDaAggiornareFtdi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Crea la lista dei file da aggionare
        /// </summary>
        public bool CreaListaFileDaAggiornareRenrorix(TextBox log)
        {
            try
            {
                string NomeFileManifest = "";
                string NomeFileDaAggiornare = "";
                bool AlmenoUnFileDaAggiornare = false;
                DateTime dt_SourceManifest;
                DateTime dt_DestFile;
                string VersioneManifest = "", VersioneDest = "";
                List<classDataFileManifest> ListaTemp = new List<classDataFileManifest>();
                int i3 = 0;

                if (ListaFileSourceManifestRenrorix != null)
                {
                    int loopTo = ListaFileSourceManifestRenrorix.Count - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        Safe.Textbox.AppendText("Create file list to upload ...\r\n", log);
                        NomeFileManifest = My.MyProject.Computer.FileSystem.GetName(ListaFileSourceManifestRenrorix[i].nomefile);

                        // The log prefix does not change the result, because the exclusion looks
                        // for each special name anywhere in the string.
                        if (EscludeFileSpeciali("CreaListaFileDaAggiornareRenrorix: " + NomeFileManifest, log))
                        {
                            // The installed copy is looked for in the Renrorix install folder
                            // under the manifest file name.
                            NomeFileDaAggiornare = My.MyProject.Computer.FileSystem.CombinePath(ClassPATH.GetLastPathRenrorix(), NomeFileManifest);
                            dt_SourceManifest = My.MyProject.Computer.FileSystem.GetFileInfo(ListaFileSourceManifestRenrorix[i].nomefile).LastWriteTimeUtc;
                            dt_DestFile = My.MyProject.Computer.FileSystem.GetFileInfo(NomeFileDaAggiornare).LastWriteTimeUtc;
                            //aggiornamento in base alla versione del software
                            VersioneManifest = ListaFileSourceManifestRenrorix[i].fileProductVersion;
                            VersioneDest = "";
                            if (My.MyProject.Computer.FileSystem.FileExists(NomeFileDaAggiornare))
                            {
                                // The installed file's product version is read from its version
                                // resource.
                                VersioneDest = FileVersionInfo.GetVersionInfo(NomeFileDaAggiornare).ProductVersion;
                                // The file is kept only when the manifest version is strictly
                                // newer; equal versions are skipped.
                                if (ConfrontaProductVersion(VersioneManifest, VersioneDest))
                                {
                                    i3 += 1;
                                    ListaTemp.Add(ListaFileSourceManifestRenrorix[i]);
                                    Safe.Textbox.AppendText("(" + i3 + ")" + ListaFileSourceManifestRenrorix[i].nomefile + " " + ListaFileSourceManifestRenrorix[i].fileProductVersion + ". ver. file manifest=" + VersioneManifest + " > ver. file dest. =" + VersioneDest + "\r\n", log);
                                }
                                else
                                {
                                    Safe.Textbox.AppendText(" don't up. file: " + ListaFileSourceManifestRenrorix[i].nomefile + " " + ListaFileSourceManifestRenrorix[i].fileProductVersion + ". ver. file manifest=" + VersioneManifest + " <= ver. file dest. =" + VersioneDest + "\r\n", log);
                                }
                            }
                            else
                            {
                                // A file not yet installed is always kept for copying.
                                i3 += 1;
                                ListaTemp.Add(ListaFileSourceManifestRenrorix[i]);
                                Safe.Textbox.AppendText("(" + i3 + ")" + ListaFileSourceManifestRenrorix[i].nomefile + " " + ListaFileSourceManifestRenrorix[i].fileProductVersion + ". File not exist.\r\n", log);
                            }
                        }
                    }

                    // The Renrorix list is replaced by the filtered list, so a later copy step works
                    // only on the files that need updating.
                    ListaFileSourceManifestRenrorix = ListaTemp;
                    if (ListaTemp.Count > 0)
                    {
                        AlmenoUnFileDaAggiornare = true;
                        Safe.Textbox.AppendText("n° files to upload=" + ListaTemp.Count + "\r\n", log);
                    }
                    else
                    {
                        AlmenoUnFileDaAggiornare = false;
                        Safe.Textbox.AppendText("No files to upldoad!\r\n", log);
                    }
                    return AlmenoUnFileDaAggiornare;
                }
                else
                {
                    // With no Renrorix list loaded this reports that there is something to update.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown with their stack trace and reported as nothing to update; the
                // list field is left unchanged.
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "CreaListaFileDaAggiornareRenrorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Confronta le versioni: true se la versione del manifest è maggiore di quella del file di destinazione
        /// </summary>
        /// <param name="ProductVersionManifestFile"></param>
        /// <param name="ProductVersionDestFile"></param>
        public static bool ConfrontaProductVersion(string ProductVersionManifestFile, string ProductVersionDestFile)
        {
            // Every failure inside is caught and reported as not newer.
            try
            {
                // A file without a version resource has a null ProductVersion, read as no version.
                List<int> Manifest = GetArrayVersion((ProductVersionManifestFile ?? "").Trim());
                List<int> Dest = GetArrayVersion((ProductVersionDestFile ?? "").Trim());
                // Only a pair of parsed four-part versions is compared; a four-part manifest
                // version is newer than a destination file without one. Any other shape, including
                // a null list from a bad token, counts as not newer, so the file is left alone.
                if (Manifest.Count == 4 && Dest.Count == 4)
                {
                    //'200.3.25.81' e '200.3.25.81'
                    //'200.3.27.81' e '200.3.25.81'
                    if (Manifest[0] != Dest[0])
                    {
                        return Manifest[0] > Dest[0];
                    }
                    else if (Manifest[1] != Dest[1])
                    {
                        return Manifest[1] > Dest[1];
                    }
                    else if (Manifest[2] != Dest[2])
                    {
                        return Manifest[2] > Dest[2];
                    }
                    else if (Manifest[3] != Dest[3])
                    {
                        return Manifest[3] > Dest[3];
                    }
                    else
                    {
                        // All four parts equal means not newer.
                        return false;
                    }
                }
                else
                {
                    return Manifest.Count == 4 && Dest.Count == 0;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// splitta i valori di una stringa nnn.nnn.nnn.nnn
        /// </summary>
        /// <param name="ver"></param>
        public static List<int> GetArrayVersion(string ver)
        {
            // Returns the four numbers of a dotted version, an empty list for any other shape, or
            // null when a part is not a number.
            try
            {
                int numero = 0;
                List<int> numeri = new List<int>();
                if (ver != null)
                {
                    // A version without a dot, including an empty string, yields an empty list.
                    if (ver.IndexOf('.') >= 0)
                    {
                        string[] token = ver.Split('.');
                        // Only exactly four parts are parsed: "1.2.3" or "1.2.3.4.5" yield an
                        // empty list.
                        if (token != null && token.Length == 4)
                        {
                            int loopTo = token.Length - 1;
                            for (int i = 0; i <= loopTo; i++)
                            {
                                // A part that does not convert to an integer throws, which ends in
                                // the null return below.
                                numero = Conversions.ToInteger(token[i]);
                                numeri.Add(numero);
                            }
                        }
                    }
                }

                return numeri;
            }
            catch (Exception)
            {

            }
            return null;
        }


        /// <summary>
        /// Verifica se ci sono file da aggiornare
        /// </summary>
        /// <param name="txtLog"></param>
        public bool IsAlmenoUnFileDaAggiornare(TextBox txtLog, ref string ServerSoftwareVersion)
        {
            // Loads both manifests and then filters them, leaving both list fields holding only
            // the files to update.
            try
            {
                GetFileListSourceFromManifestRenrorix(ref ServerSoftwareVersion, txtLog);
                GetFileListSourceFromManifestFtdi(txtLog);
                // The single bar evaluates both sides, so both lists are always filtered; the
                // result is true if either has something to update.
                return CreaListaFileDaAggiornareRenrorix(txtLog) | CreaListaFileDaAggiornareFtdi(txtLog);
            }
            catch (Exception)
            {

            }
            // Only reached if an exception escapes the calls above, and then reports nothing to
            // update.
            return false;
        }

        /// <summary>
        /// li esclude dal processo di aggiornamento
        /// </summary>
        /// <param name="origine"></param>
        /// <param name="log"></param>
        private bool EscludeFileSpeciali(string origine, TextBox log)
        {
            // Returns true to include a file and false to exclude it; names are matched as
            // substrings anywhere in the text, ignoring case.
            try
            {
                //non aggiornare UpdateRenrorix
                if (origine.ToUpper().IndexOf(("UpdateRenrorix.exe".ToUpper())) >= 0)
                {
                    Safe.Textbox.AppendText("   Esclude file: " + "UpdateRenrorix.exe".ToUpper() + "\r\n", log);
                    return false;
                }
                if (origine.ToUpper().IndexOf(("LibDownloadRenrorix.dll".ToUpper())) >= 0)
                {
                    Safe.Textbox.AppendText("   Esclude file: " + "LibDownloadRenrorix.dll".ToUpper() + "\r\n", log);
                    return false;
                }
                if (origine.ToUpper().IndexOf(("LibPaths.dll".ToUpper())) >= 0)
                {
                    Safe.Textbox.AppendText("   Esclude file: " + "LibPaths.dll".ToUpper() + "\r\n", log);
                    return false;
                }
                //non aggiornare la dll di protcol
                if (origine.ToUpper().IndexOf(("SPB.dll".ToUpper())) >= 0)
                {
                    Safe.Textbox.AppendText("   Esclude file: " + "SPB.dll".ToUpper() + "\r\n", log);
                    return false;
                }
                if (origine.ToUpper().IndexOf(("InfoRenrorix.txt".ToUpper())) >= 0)
                {
                    Safe.Textbox.AppendText("   Esclude file: " + "InfoRenrorix.txt".ToUpper() + "\r\n", log);
                    return false;
                }
                // The message always names InfoRenrorix.txt, whatever file is actually being included.
                Safe.Textbox.AppendText("   Include file: " + "InfoRenrorix.txt".ToUpper() + "\r\n", log);
                return true;
            }
            catch (Exception)
            {

            }
            // A failure such as a null name excludes the file.
            return false;
        }
    }
}
