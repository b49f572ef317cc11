/*
 * Maps error codes found in reply text to display colors and recognises the codes that end an
 * operation. Codes are read from entries shaped like "name,code:text": TextColorError and
 * IsFT_finish extract the part between the comma and the colon, and ColorError maps the resulting
 * number to a color by range.
 */
using System;
using System.Drawing;

namespace LibM5
{
    public class ClassRenrorixError
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public ClassRenrorixError()
        {
        }

        /// <summary>
        /// Scans the ';'-separated entries and returns the color of the first one whose text before
        /// ':' holds a ',' followed by an integer. For example, "E,105:msg" gives code 105, which
        /// is Red. An entry whose comma lies only after the colon is skipped. With no usable code
        /// the result is Blue, and a null testo gives Black.
        /// </summary>
        public static Color TextColorError(string testo)
        {
            try
            {
                var ss = testo.Split(';');
                if ((ss != null))
                {
                    var loopTo = ss.Length - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        int ix = ss[i].IndexOf(':');
                        if ((ix >= 0))
                        {
                            string s1 = ss[i].Substring(0, ix);
                            // The comma is searched for in the whole entry, but only the part
                            // before the colon is split, so the second field of that part must be
                            // the code.
                            int ix1 = ss[i].IndexOf(',');
                            if ((ix1 >= 0))
                            {
                                var ss1 = s1.Split(',');
                                if (((ss1 != null) && (ss1.Length >= 2)))
                                {
                                    int code = -1;
                                    if ((int.TryParse(ss1[1], out code)))
                                    {
                                        return ColorError(code);
                                    }
                                }
                            }
                        }
                    }
                }

                return Color.Blue;
            }

            catch (Exception ex)
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Ranges: 0-99 and 220-240 give Green, 100-199 gives Red and 200-219 gives DarkRed.
        /// Negative codes and codes of 241 or more give Black.
        /// </summary>
        public static Color ColorError(int Code)
        {
            try
            {
                switch (Code)
                {
                    case int n when n >= 0 && n <= 99: 
                        {
                            return Color.Green;
                        }

                    case int n when n >= 100 && n <= 199: 
                        {
                            return Color.Red;
                        }

                    case int n when n >= 200 && n <= 219: 
                        {
                            return Color.DarkRed;
                        }

                    case int n when n >= 220 && n <= 240: 
                        {
                            return Color.Green;
                        }

                    default: 
                        {
                            return Color.Black;
                        }
                }
            }

            catch (Exception ex)
            {
            }

            return default;
        }

        /// <summary>
        /// Returns true when the text between the first ',' and the first ':' is 201, 203, 204,
        /// 205, 206 or 226, and sets IsCompleted only for 226. For example, "FT,226:done" gives
        /// true with IsCompleted true. Other codes, and text that lacks either character, give
        /// false. Matching is exact, so " 226" does not count. If the first ':' comes before the
        /// first ',', Substring receives a negative length and throws, and the catch returns true.
        /// </summary>
        public static bool IsFT_finish(string rx, ref bool IsCompleted)
        {
            try
            {
                int ix = -1;
                int ix1 = -1;
                string err = "";
                // Reset before anything can throw, so no result leaves a true value from an
                // earlier call.
                IsCompleted = false;
                if ((rx != null) && (rx.IndexOf(',') >= 0) && (rx.IndexOf(':') >= 0))
                {
                    ix = rx.IndexOf(',');
                    ix1 = rx.IndexOf(':');
                    err = rx.Substring(ix + 1, ix1 - ix - 1);
                    switch (err ?? "")
                    {
                        case var @case when @case == "201":
                        case var case1 when case1 == "203":
                        case var case2 when case2 == "204":
                            {
                                return true;
                            }

                        case var case3 when case3 == "205":
                            {
                                return true;
                            }

                        case var case4 when case4 == "206":
                            {
                                return true;
                            }

                        case var case5 when case5 == "226":
                            {
                                IsCompleted = true;
                                return true;
                            }

                        default:
                            {
                                return false;
                            }
                    }
                }
            }

            catch (Exception ex)
            {
                return true;
            }

            return default;
        }
    }
}
