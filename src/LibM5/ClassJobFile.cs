/*
 * Describes one file-transfer job with a device, identified by serial number, and derives the
 * names it needs from three choices: source kind, today or a date range, and last or all of today.
 * For each source kind it produces a relative device path of the form yyyy\MM\dd\ plus a fixed
 * file name, a download command string, and a destination path on the PC that prefixes the file
 * with the serial number and date. AppendFile tells the caller whether a download should be
 * appended to the destination file. For Range jobs, the caller fills listFilesSource, and
 * CreaCmdNomeFileDownload reads entries from it by index. Most methods swallow exceptions and
 * return null.
 */
using System;
using System.Collections.Generic;
using LibM5.My;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace LibM5
{
    public class ClassJobFile : ICloneable
    {
        public enum enumSource
        {
            Events,
            Datalogger,
            SensorVerify,
            CustomPath
        }

        public enum enumTipoDays
        {
            Today,
            Range
        }

        public enum enumTipoToday
        {
            Last,
            All
        }

        /// <summary>
        /// In Range mode, CreaCmdNomeFileDownload builds an "FSEND=" command from the entry at the
        /// index it is given, so the caller must fill this list before asking for commands.
        /// </summary>
        public List<string> listFilesSource;
        public List<string> listFilesDest;
        public List<string> listCmdRenrorix;
        private enumSource _tipoSource;
        private enumTipoDays _tipoDays;
        private enumTipoToday _tipoToday;
        public const string SrnumStr = "'SRNUM'";
        public const int minDateYear = 2010;
        public string SN;
        public string CustomConvPath;
        public const string DefaultCustomConvPath = "EVENTS.TXT";
        public string PathSavePc;
        public DateTime dateFrom;
        public DateTime dateTo;

        public enumSource TipoSource
        {
            get { return _tipoSource; }
            set { _tipoSource = value; }
        }

        public enumTipoDays TipoDays
        {
            get { return _tipoDays; }
            set { _tipoDays = value; }
        }

        public enumTipoToday TipoToday
        {
            get { return _tipoToday; }
            set { _tipoToday = value; }
        }

        public string CreaDefaultPathSavePc()
        {
            try
            {
                // This path ends in a backslash; CreaPathNomeFileDest strips one trailing
                // backslash before adding its own.
                return @"c:\M5data\";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ClassJobFile.CreaSavePath", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return null;
        }

        /// <summary>
        /// For the three device sources, the result is a relative path such as
        /// "yyyy\03\05\EVENTS.TXT" built from the date d. For CustomPath, nomeFileCustom is
        /// returned unchanged, and sn and d are ignored.
        /// </summary>
        public string CreaNomeFileSource(string nomeFileCustom, string sn, DateTime d, bool ISevents2)
        {
            try
            {
                string nomeFile = "";
                switch (_tipoSource)
                {
                    case enumSource.Events:

                        if (ISevents2)
                        {
                            nomeFile = CreaNomeCartellaSource(sn, d) + "EVENTS2.TXT";
                        }
                        else
                        {
                            nomeFile = CreaNomeCartellaSource(sn, d) + "EVENTS.TXT";
                        }

                        break;
                    case enumSource.Datalogger:
                        nomeFile = CreaNomeCartellaSource(sn, d) + "DATA_LOG.CSV";
                        break;
                    case enumSource.SensorVerify:
                        nomeFile = CreaNomeCartellaSource(sn, d) + "STESTLOG.CSV";
                        break;
                    case enumSource.CustomPath:
                        nomeFile = nomeFileCustom;
                        break;
                }

                return nomeFile;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the source is Events, Datalogger or SensorVerify and the job
        /// covers only the last part of today; every other combination, including CustomPath,
        /// returns false.
        /// </summary>
        public bool AppendFile()
        {
            try
            {
                switch (_tipoSource)
                {
                    case enumSource.Events:
                    case enumSource.Datalogger:
                    case enumSource.SensorVerify:
                        if (TipoDays == enumTipoDays.Today)
                        {
                            switch (_tipoToday)
                            {
                                case enumTipoToday.Last:
                                    return true;
                                case enumTipoToday.All:
                                    return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                        // Reached only if _tipoToday holds a value outside Last and All; the
                        // method then falls through to false.
                        break;
                    case enumSource.CustomPath:
                        return false;
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Today jobs map to fixed command codes chosen by source and by Last or All, and ISevents2
        /// changes the code only for Events. Range jobs send "FSEND=" with listFilesSource[idx]. An
        /// idx outside the list throws, shows a message box and returns null.
        /// </summary>
        public string CreaCmdNomeFileDownload(int idx, bool ISevents2)
        {
            try
            {
                string str = "";

                switch (_tipoSource)
                {
                    case enumSource.Events:
                        if (TipoDays == enumTipoDays.Today)
                        {
                            switch (_tipoToday)
                            {
                                case enumTipoToday.Last:

                                    if (ISevents2)
                                    {
                                        str = "RLEV2";
                                    }
                                    else
                                    {
                                        str = "RLEVT";
                                    }

                                    break;
                                case enumTipoToday.All:

                                    if (ISevents2)
                                    {
                                        str = "RAEV2";
                                    }
                                    else
                                    {
                                        str = "RAEVT";
                                    }

                                    break;
                            }
                        }
                        else
                        {
                            str = "FSEND=" + listFilesSource[idx];
                        }

                        break;
                    case enumSource.Datalogger:
                        if (TipoDays == enumTipoDays.Today)
                        {
                            switch (_tipoToday)
                            {
                                case enumTipoToday.Last:
                                    str = "RLLDT";
                                    break;
                                case enumTipoToday.All:
                                    str = "RALDT";
                                    break;
                            }
                        }
                        else
                        {
                            str = "FSEND=" + listFilesSource[idx];
                        }

                        break;
                    case enumSource.SensorVerify:
                        if (TipoDays == enumTipoDays.Today)
                        {
                            switch (_tipoToday)
                            {
                                case enumTipoToday.Last:
                                    str = "RLSVD";
                                    break;
                                case enumTipoToday.All:
                                    str = "RASVD";
                                    break;
                            }
                        }
                        else
                        {
                            str = "FSEND=" + listFilesSource[idx];
                        }

                        break;
                    case enumSource.CustomPath:
                        // CustomPath ignores idx and always requests CustomConvPath, which the
                        // constructor sets to "EVENTS.TXT".
                        str = "FSEND=" + CustomConvPath;
                        break;
                }

                return str;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ClassUpDownLoad.CreaCmdNomeFile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return null;
        }

        /// <summary>
        /// Builds the destination file on the PC. pathSave " C:\M5data\ " with serial "42", day 5
        /// of month 3 and source Events gives "C:\M5data\42_yyyy_03_05_EVENTS.TXT".
        /// </summary>
        public string CreaPathNomeFileDest(string nomeFileCustom, string pathSave, string Sn, DateTime d, bool ISevents2)
        {
            try
            {
                string nomeFile = "";
                checked
                {
                    // Formatting with "0000" and "00" gives the date fixed-width parts, so file
                    // names sort by date.
                    string prefisso = Sn + "_" + Strings.Format(d.Year, "0000") + "_" + Strings.Format(d.Month, "00") + "_" + Strings.Format(d.Day, "00") + "_";
                    pathSave = pathSave.Trim();
                    // CompareString with false is a binary compare. Only one trailing backslash is
                    // removed, and an empty pathSave stays empty, so the result then starts with
                    // "\".
                    if (Operators.CompareString(pathSave, "", false) != 0 &&
                        Operators.CompareString(pathSave[pathSave.Length - 1].ToString(), @"\", false) == 0)
                        pathSave = pathSave.Substring(0, pathSave.Length - 1);
                    switch (_tipoSource)
                    {
                        case enumSource.Events:
                            if (ISevents2)
                            {
                                nomeFile = pathSave + @"\" + prefisso + "EVENTS2.TXT";
                            }
                            else
                            {
                                nomeFile = pathSave + @"\" + prefisso + "EVENTS.TXT";
                            }

                            break;
                        case enumSource.Datalogger:
                            nomeFile = pathSave + @"\" + prefisso + "DATA_LOG.CSV";
                            break;
                        case enumSource.SensorVerify:
                            nomeFile = pathSave + @"\" + prefisso + "STESTLOG.CSV";
                            break;
                        case enumSource.CustomPath:
                            // CustomPath keeps only the file-name part of nomeFileCustom and adds
                            // no serial or date prefix. A null nomeFileCustom throws on Trim, and
                            // the method returns null.
                            nomeFile = (pathSave + @"\" + MyProject.Computer.FileSystem.GetName(nomeFileCustom.Trim()));
                            break;
                    }

                    return nomeFile;
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Builds the relative folder "yyyy\MM\dd\" for date d with zero-padded month and day, so
        /// the folder for day 5 of month 3 ends in "\03\05\".
        /// </summary>
        private string CreaNomeCartellaSource(string SN, DateTime d)
        {
            try
            {
                string str = "";
                var y = d.Year;
                var m = d.Month;
                var D = d.Day;

                str = String.Format("{0:0000}\\{1:00}\\{2:00}\\", y, m, D);

                return str;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// With these defaults, AppendFile returns true and CreaCmdNomeFileDownload returns "RLEVT"
        /// until the caller changes the mode.
        /// </summary>
        public ClassJobFile()
        {
            listFilesSource = new List<string>();
            listFilesDest = new List<string>();
            listCmdRenrorix = new List<string>();
            _tipoSource = enumSource.Events;
            _tipoDays = enumTipoDays.Today;
            _tipoToday = enumTipoToday.Last;
            SN = "";
            CustomConvPath = DefaultCustomConvPath;
            PathSavePc = CreaDefaultPathSavePc();
            dateFrom = DateAndTime.Now;
            dateTo = DateAndTime.Now;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares the three lists with the
        /// original, so adding to a list through either object changes both.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
