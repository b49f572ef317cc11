/*
 * Persists user settings as text key/value pairs in separate INI files that all sit in one root
 * folder returned by GetRootFolder. The outer class creates one settings object per file: window
 * look and layout, download choices, and a frame-count setting. An upload-path settings class is
 * declared alongside it but is not created here. Each settings object joins the root folder and
 * its own file name once in its constructor, then uses that IniFile for every later Save or Load
 * call. Save methods write enum member names, numbers and paths as text. Load methods return true
 * only when a usable entry was present; otherwise they leave the ref argument as it was, and
 * nearly every exception becomes a false result or a fallback value.
 */
using System;
using My = LibM5.My;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
    /// <summary>
    /// Creating an instance builds three settings objects at once, and each of them resolves the
    /// root folder separately through GetRootFolder.
    /// </summary>
    public class ClassImpostazioniRenrorix
    {
        public classAspect Aspect;
        public classDownloadFile DownloadFile;
        public classImpFlist ImpFlist;

        /// <summary>
        /// Returns whatever LibPaths.ClassPATH.CreaDirAppdataRenrorix returns, or null when that
        /// call throws, because the exception is discarded. Callers pass the result straight to
        /// CombinePath without checking it.
        /// </summary>
        public static string GetRootFolder()
        {
            string outValue = null;
            try
            {
                outValue = LibPaths.ClassPATH.CreaDirAppdataRenrorix();
            }
            catch (Exception Ex)
            {
            }

            return outValue;
        }
        /// <summary>
        /// The objects are built in this order: Aspect, DownloadFile, ImpFlist. If ImpFlist's
        /// constructor throws, the caller gets no instance at all, even though the first two
        /// objects were already built.
        /// </summary>
        public ClassImpostazioniRenrorix()
        {
            Aspect = new classAspect();
            DownloadFile = new classDownloadFile();
            ImpFlist = new classImpFlist();
        }

        /// <summary>
        /// Handles a single integer setting, the minimum frame count, stored under
        /// StartAfter/nFrameDisplayMin in Flist.ini.
        /// </summary>
        public class classImpFlist
        {
            /// <summary>
            /// Fallback used when the stored value is missing, blank or not an integer.
            /// </summary>
            private const int nFrameMinDefault = 10;
            private LibM5Display.Ini.IniFile iniObj;
            private string _fn = "";
            private string _nomefile = "Flist.ini";

            /// <summary>
            /// Load has three outcomes. A stored integer such as "25" sets nFrameReadMin to 25 and
            /// returns true. Non-blank text that does not parse, such as "abc", sets 10 and returns
            /// false, and the file stays unchanged. A missing or blank entry sets 10, writes "10"
            /// back and returns false, because functionReturnValue is never set to true. On a fresh
            /// file, therefore, the first call returns false and the second returns true with 10.
            /// </summary>
            public bool Load(ref int nFrameReadMin)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        int nFRead = 0;

                        string fromString = iniObj.IniReadValue("StartAfter", "nFrameDisplayMin");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            if (int.TryParse(fromString, out nFRead))
                            {
                                nFrameReadMin = nFRead;
                                return true;
                            }
                            else
                            {
                                nFrameReadMin = nFrameMinDefault;
                                return false;
                            }
                        }
                        else
                        {
                            nFrameReadMin = nFrameMinDefault;
                            // Writing the default here is what lets the next Load succeed. If this
                            // write throws, the exception is swallowed and nFrameReadMin has
                            // already been set to 10.
                            iniObj.IniWriteValue("StartAfter", "nFrameDisplayMin", nFrameReadMin.ToString());
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            public classImpFlist()
            {
                // Unlike the other setting classes, this constructor has no try/catch. A failure
                // while building the path or the IniFile escapes to the caller, and so it also
                // escapes the ClassImpostazioniRenrorix constructor.
                _fn = My.MyProject.Computer.FileSystem.CombinePath(ClassImpostazioniRenrorix.GetRootFolder(), _nomefile);
                iniObj = new LibM5Display.Ini.IniFile(_fn);
            }
        }
        /// <summary>
        /// Stores download choices in DownloadFiles.ini: a date range, a "today" mode, a "when"
        /// mode, a data source type and two paths. If the constructor fails, iniObj stays null, so
        /// every Save and Load hits a NullReferenceException inside its try block and returns
        /// false.
        /// </summary>
        public class classDownloadFile
        {
            private string _nomefile = "DownloadFiles.ini";
            private string _fn = "";
            private LibM5Display.Ini.IniFile iniObj;

            /// <summary>
            /// Builds year/month/day with fixed widths of four, two and two digits joined by '/'.
            /// This is the exact form that ToDate splits apart. For example, month 3 becomes "03"
            /// and a year of 987 becomes "0987". The time of day is dropped.
            /// </summary>
            private string ToDateStr(System.DateTime d)
            {
                string functionReturnValue = default;
                try
                {
                    functionReturnValue = Strings.Format(d.Year, "0000") + "/" + Strings.Format(d.Month, "00") + "/" + Strings.Format(d.Day, "00");
                }
                catch (Exception e)
                {
                }

                return functionReturnValue;
            }
            /// <summary>
            /// Reverses ToDateStr: parts[0] is the year, parts[1] the month and parts[2] the day,
            /// and any further parts are ignored. Fewer than three parts, non-numeric text, null
            /// input, or an impossible date such as month 13 all yield DateAndTime.Now instead of
            /// an exception, so a caller cannot tell a bad value from a good one. A parsed date is
            /// at midnight, while the fallback carries the current time.
            /// </summary>
            private DateTime ToDate(string dstr)
            {
                DateTime functionReturnValue = default;
                try
                {
                    string[] parti = dstr.Split('/');

                    if (parti is object && parti.Length >= 3)
                    {
                        {
                            // Conversions.ToInteger throws on non-numeric parts, and the DateTime
                            // constructor throws on out-of-range values; both cases land in the
                            // catch below.
                            DateTime d = new DateTime(Conversions.ToInteger(parti[0]), Conversions.ToInteger(parti[1]), Conversions.ToInteger(parti[2]));
                            return d;
                        }
                    }
                    else
                    {
                        return DateAndTime.Now;
                    }
                }
                catch (Exception e)
                {
                    return DateAndTime.Now;
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Writes From first and then To. If the second write throws, From has already been
            /// replaced and the result is false.
            /// </summary>
            public bool SaveDate(System.DateTime datefrom, System.DateTime dateto)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        iniObj.IniWriteValue("Date", "From", ToDateStr(datefrom));
                        iniObj.IniWriteValue("Date", "To", ToDateStr(dateto));
                    }
                    return true;
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadDate(ref DateTime datefrom, ref DateTime dateto)
            {
                bool functionReturnValue = false;
                try
                {
                    string dat1, dat2;
                    dat1 = iniObj.IniReadValue("Date", "From");
                    dat2 = iniObj.IniReadValue("Date", "To");

                    // Both entries must be non-blank. If either is missing, neither ref argument
                    // is touched and the method returns false.
                    if (dat1 is object && Operators.CompareString(dat1.Trim(), "", false) != 0 && dat2 is object && Operators.CompareString(dat2.Trim(), "", false) != 0)
                    {
                        functionReturnValue = false;
                        datefrom = DateAndTime.Now;
                        dateto = DateAndTime.Now;
                        // ToDate never throws, so once both entries exist the method returns true
                        // even when a malformed entry fell back to the current time.
                        datefrom = ToDate(dat1);
                        dateto = ToDate(dat2);
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Stores the member name, for example "All", which LoadToday matches by name. Renaming
            /// an enum member makes values saved under the old name unreadable as that member.
            /// </summary>
            public bool SaveToday(enumToday tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("Today", "value", tipo.ToString());
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadToday(ref enumToday tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("Today", "value");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Any non-blank text that matches neither name, such as "Latest",
                            // leaves Last, and the method still returns true. Matching ignores
                            // case and surrounding spaces, so " all " reads as All.
                            tipo = enumToday.Last;
                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumToday.Last.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumToday.Last;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumToday.All.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumToday.All;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Stores the member name, "Today" or "DataRange", which LoadWhen matches by name.
            /// </summary>
            public bool SaveWhen(enumWhen tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("When", "value", tipo.ToString());
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadWhen(ref enumWhen tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("When", "value");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Unrecognized non-blank text falls back to Today and still returns
                            // true. Comparison is case-insensitive on the trimmed text.
                            tipo = enumWhen.Today;
                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumWhen.Today.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumWhen.Today;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumWhen.DataRange.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumWhen.DataRange;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// The path is written exactly as given. LoadFileGeneric trims it on reading, so
            /// leading or trailing spaces do not survive a round trip.
            /// </summary>
            public bool SaveFileGeneric(string GenericFile)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("Paths", "GenericFile", GenericFile);
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadFileGeneric(ref string GenericFile)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("Paths", "GenericFile");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Only a non-blank entry reaches this point; a missing or all-space
                            // entry leaves GenericFile unchanged and returns false.
                            GenericFile = fromString.Trim();
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Written untrimmed under Paths/SavePath, next to GenericFile in the same section.
            /// </summary>
            public bool SavePathSave(string pathsave)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("Paths", "SavePath", pathsave);
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadPathSave(ref string pathsave)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("Paths", "SavePath");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // The trimmed text replaces the caller's value; a blank entry leaves
                            // it as it was and returns false.
                            pathsave = fromString.Trim();
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }


            /// <summary>
            /// Stores the member name of the data source type, which LoadTipoDataSource matches
            /// case-insensitively.
            /// </summary>
            public bool SaveTipoDataSource(enumTipoDataSource tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("DataSource", "Type", tipo.ToString());
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadTipoDataSource(ref enumTipoDataSource tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("DataSource", "Type");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Events is the fallback for unrecognized text. The four checks are
                            // independent, but the names differ, so at most one of them can match.
                            // Non-blank text always returns true.
                            tipo = enumTipoDataSource.Events;
                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumTipoDataSource.Events.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumTipoDataSource.Events;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumTipoDataSource.Datalogger.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumTipoDataSource.Datalogger;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumTipoDataSource.SensorVerify.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumTipoDataSource.SensorVerify;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumTipoDataSource.GenericFile.ToString().ToUpper(), false) == 0)
                            {
                                tipo = enumTipoDataSource.GenericFile;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Only member names reach the file, so the numeric values here never appear in
            /// DownloadFiles.ini.
            /// </summary>
            public enum enumWhen
            {
                Today = 0,
                DataRange = 1
            }

            public enum enumToday
            {
                Last = 0,
                All = 1
            }

            public enum enumTipoDataSource
            {
                Events = 0,
                Datalogger = 1,
                SensorVerify = 2,
                GenericFile = 3
            }
            /// <summary>
            /// Any failure while building the path or the IniFile is swallowed. The object still
            /// exists, but with a null iniObj.
            /// </summary>
            public classDownloadFile()
            {
                try
                {
                    _fn = My.MyProject.Computer.FileSystem.CombinePath(ClassImpostazioniRenrorix.GetRootFolder(), _nomefile);
                    iniObj = new LibM5Display.Ini.IniFile(_fn);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Holds one path under Paths/Source in UploadFiles.ini. The outer class does not create
        /// it, so callers construct it themselves.
        /// </summary>
        public class classUploadFile
        {
            private string _nomefile = "UploadFiles.ini";
            private string _fn = "";
            private LibM5Display.Ini.IniFile iniObj;

            /// <summary>
            /// Writes the path as given; Load returns it trimmed.
            /// </summary>
            public bool Save(string path)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("Paths", "Source", path);
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            /// <summary>
            /// A missing or blank entry leaves path unchanged and returns false.
            /// </summary>
            public bool Load(ref string path)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("Paths", "Source");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            path = fromString.Trim();
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            public enum enumPaths
            {
                PathSource = 0
            }

            /// <summary>
            /// As in the other settings classes, a construction failure leaves iniObj null, and
            /// every Save or Load then returns false.
            /// </summary>
            public classUploadFile()
            {
                try
                {
                    _fn = My.MyProject.Computer.FileSystem.CombinePath(ClassImpostazioniRenrorix.GetRootFolder(), _nomefile);
                    iniObj = new LibM5Display.Ini.IniFile(_fn);
                }
                catch (Exception ex)
                {
                }
            }
        }


        /// <summary>
        /// Holds the window look, size, position, split layout, text zoom and display aspect in
        /// AspectRenrorix.ini.
        /// </summary>
        public class classAspect
        {
            private string _nomefile = "AspectRenrorix.ini";
            private string _fn = "";
            /// <summary>
            /// Set once in the constructor and used by every Save and Load method below; it is null
            /// if construction failed.
            /// </summary>
            private LibM5Display.Ini.IniFile iniObj;

            /// <summary>
            /// Stores the member name of ClassFormAspect.enumType, which LoadFormAspect matches by
            /// name.
            /// </summary>
            public bool SaveFormAspect(ClassFormAspect.enumType tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("FormAspect", "Type", tipo.ToString());
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadFormAspect(ref ClassFormAspect.enumType tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("FormAspect", "Type");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Text matching none of All, DisplayEConsolRenrorix or SoloDisplay
                            // becomes All, and the method still returns true.
                            tipo = ClassFormAspect.enumType.All;
                            if (Operators.CompareString(fromString.Trim().ToUpper(), ClassFormAspect.enumType.All.ToString().ToUpper(), false) == 0)
                            {
                                tipo = ClassFormAspect.enumType.All;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), ClassFormAspect.enumType.DisplayEConsolRenrorix.ToString().ToUpper(), false) == 0)
                            {
                                tipo = ClassFormAspect.enumType.DisplayEConsolRenrorix;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), ClassFormAspect.enumType.SoloDisplay.ToString().ToUpper(), false) == 0)
                            {
                                tipo = ClassFormAspect.enumType.SoloDisplay;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Stores the member name of ClassFlist.enumTipo for LoadFunctionList to match.
            /// </summary>
            public bool SaveFunctionList(ClassFlist.enumTipo tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("FunctionList", "Type", tipo.ToString());
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadFunctionList(ref ClassFlist.enumTipo tipo)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("FunctionList", "Type");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Unrecognized text falls back to SortedByMenu, even though
                            // Alphabetical is checked first. The order of the checks does not
                            // matter, because at most one name can match.
                            tipo = ClassFlist.enumTipo.SortedByMenu;
                            if (Operators.CompareString(fromString.Trim().ToUpper(), ClassFlist.enumTipo.Alphabetical.ToString().ToUpper(), false) == 0)
                            {
                                tipo = ClassFlist.enumTipo.Alphabetical;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), ClassFlist.enumTipo.DividedByMenu.ToString().ToUpper(), false) == 0)
                            {
                                tipo = ClassFlist.enumTipo.DividedByMenu;
                            }

                            if (Operators.CompareString(fromString.Trim().ToUpper(), ClassFlist.enumTipo.SortedByMenu.ToString().ToUpper(), false) == 0)
                            {
                                tipo = ClassFlist.enumTipo.SortedByMenu;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }


            /// <summary>
            /// bool.ToString writes "True" or "False", and LoadFormIsMaximized compares that text
            /// case-insensitively.
            /// </summary>
            public bool SaveFormIsMaximized(bool ismaximized)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        iniObj.IniWriteValue("Form", "IsMaximized", ismaximized.ToString());
                    }
                    return true;
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadFormIsMaximized(ref bool ismaximized)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("Form", "IsMaximized");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Only "TRUE" in any case gives true. Values like "1" or "yes" read as
                            // false, yet the method still returns true.
                            if (Operators.CompareString(fromString.Trim().ToUpper(), "TRUE", false) == 0)
                            {
                                ismaximized = true;
                            }
                            else
                            {
                                ismaximized = false;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }


            /// <summary>
            /// Width and height are written as plain integer text under FormSize.
            /// </summary>
            public bool SaveFormSize(System.Drawing.Size size)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        iniObj.IniWriteValue("FormSize", "Width", size.Width.ToString());
                        iniObj.IniWriteValue("FormSize", "Height", size.Height.ToString());
                    }
                    return true;
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadFormSize(ref System.Drawing.Size size)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string sWidth, sHeight;
                        sWidth = iniObj.IniReadValue("FormSize", "Width");
                        sHeight = iniObj.IniReadValue("FormSize", "Height");

                        if (sWidth is object && sHeight is object && Operators.CompareString(sWidth.Trim(), "", false) != 0 && Operators.CompareString(sHeight.Trim(), "", false) != 0)
                        {
                            // Conversions.ToInteger throws on non-numeric text. Because size is a
                            // ref argument, a failure on Height leaves the caller's Width already
                            // replaced, and the method returns false.
                            size.Width = Conversions.ToInteger(sWidth);
                            size.Height = Conversions.ToInteger(sHeight);
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            /// <summary>
            /// Reads the x and y entries that SaveFormLocation writes. Both must be non-blank;
            /// otherwise loc is left alone and the method returns false.
            /// </summary>
            public bool LoadFormLocation(ref System.Drawing.Point loc)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string sX, sY;
                        sX = iniObj.IniReadValue("FormLocation", "x");
                        sY = iniObj.IniReadValue("FormLocation", "y");

                        if (sX is object && sY is object && Operators.CompareString(sX.Trim(), "", false) != 0 && Operators.CompareString(sY.Trim(), "", false) != 0)
                        {
                            // If y fails to convert, the caller's X has already been replaced
                            // before the exception is caught.
                            loc.X = Conversions.ToInteger(sX);
                            loc.Y = Conversions.ToInteger(sY);
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            /// <summary>
            /// Writes x and then y. If the second write throws, x is already stored and the result
            /// is false.
            /// </summary>
            public bool SaveFormLocation(System.Drawing.Point loc)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        iniObj.IniWriteValue("FormLocation", "x", loc.X.ToString());
                        iniObj.IniWriteValue("FormLocation", "y", loc.Y.ToString());
                    }
                    return true;
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }


            public bool SaveRenrorixConsoleZoomText(double value)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        iniObj.IniWriteValue("RenrorixConsole", "ZoomText", ClassConvertToDuble.ToString(value));
                    }
                    return true;
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadRenrorixConsoleZoomText(ref float value)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("RenrorixConsole", "ZoomText");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // The value is saved as a double but read into a float, so a value
                            // with more precision than a float can hold comes back rounded.
                            value = (float)ClassConvertToDuble.ToDouble(fromString);
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// All three split positions are written together, but reading is split across
            /// LoadAspectSplit (Vertical and Horizontal) and LoadAspectSplitRenrorix (Renrorix).
            /// </summary>
            public bool SaveAspectSplit(int vertical, int horizontal, int renrorix)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        // The keys are written in order Vertical, Horizontal, Renrorix. A failure
                        // partway leaves the earlier keys updated and returns false.
                        iniObj.IniWriteValue("Split", "Vertical", vertical.ToString());
                        iniObj.IniWriteValue("Split", "Horizontal", horizontal.ToString());
                        iniObj.IniWriteValue("Split", "Renrorix", renrorix.ToString());
                    }
                    return true;
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadAspectSplit(ref int vertical, ref int horizontal)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string sVertical, sHorizontal;
                        sVertical = iniObj.IniReadValue("Split", "Vertical");
                        sHorizontal = iniObj.IniReadValue("Split", "Horizontal");

                        // Both entries must be non-blank; a missing Renrorix key does not affect
                        // this method.
                        if (sVertical is object && sHorizontal is object && Operators.CompareString(sVertical.Trim(), "", false) != 0 && Operators.CompareString(sHorizontal.Trim(), "", false) != 0)
                        {
                            // If Horizontal fails to convert, vertical has already been replaced
                            // through the ref argument.
                            vertical = Conversions.ToInteger(sVertical);
                            horizontal = Conversions.ToInteger(sHorizontal);
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadAspectSplitRenrorix(ref int renrorix)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string sRenrorix;
                        sRenrorix = iniObj.IniReadValue("Split", "Renrorix");

                        // Reads only the Renrorix key, so it can succeed while LoadAspectSplit
                        // fails, and the other way round.
                        if (sRenrorix is object && Operators.CompareString(sRenrorix.Trim(), "", false) != 0)
                        {
                            renrorix = Conversions.ToInteger(sRenrorix);
                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }


            /// <summary>
            /// Stores "Zoom" or "Strech", the member name, under Display/AspectRatio.
            /// </summary>
            public bool SaveAspectRatio(enumDisplayAspectRatio tipoDisplay)
            {
                bool functionReturnValue = false;
                try
                {
                    iniObj.IniWriteValue("Display", "AspectRatio", tipoDisplay.ToString());
                    {
                        return true;
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }
            public bool LoadAspectRatio(ref enumDisplayAspectRatio tipoDisplay)
            {
                bool functionReturnValue = false;
                try
                {
                    {
                        string fromString = iniObj.IniReadValue("Display", "AspectRatio");
                        if (fromString is object && Operators.CompareString(fromString.Trim(), "", false) != 0)
                        {
                            // Only "Zoom" in any case selects Zoom. Every other non-blank text,
                            // including a misspelled one, becomes Strech, and the method returns
                            // true.
                            if (Operators.CompareString(fromString.Trim().ToUpper(), enumDisplayAspectRatio.Zoom.ToString().ToUpper(), false) == 0)
                            {
                                tipoDisplay = enumDisplayAspectRatio.Zoom;
                            }
                            else
                            {
                                tipoDisplay = enumDisplayAspectRatio.Strech;
                            }

                            return true;
                        }
                    }
                }
                catch (Exception Ex)
                {
                }

                return functionReturnValue;
            }

            /// <summary>
            /// Stored by name, so the numeric values never appear in AspectRenrorix.ini.
            /// </summary>
            public enum enumDisplayAspectRatio
            {
                Zoom = 0,
                Strech = 1
            }

            /// <summary>
            /// A failure here is swallowed and leaves iniObj null, so each later Save or Load
            /// returns false.
            /// </summary>
            public classAspect()
            {
                try
                {
                    _fn = My.MyProject.Computer.FileSystem.CombinePath(ClassImpostazioniRenrorix.GetRootFolder(), _nomefile);
                    iniObj = new LibM5Display.Ini.IniFile(_fn);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
