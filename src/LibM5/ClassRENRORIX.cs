/*
 * Parses a multi-line text reply. CFLST splits it into non-empty lines, and SearchCmd looks up a
 * KEY=value entry in that list; both return null on failure.
 */
using System;
using System.Collections.Generic;

namespace LibM5
{
    public class ClassRENRORIX
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public ClassRENRORIX()
        {
        }

        public static List<string> CFLST(string rx)
        {
            try
            {
                string[] sep = new[] { "\r\n" };
                List<string> ls = new List<string>();
                string[] ss = null;
                // Literal "[0D][0A]" markers are removed first, so only real CRLF pairs split the
                // text: "A=1[0D][0A]\r\nB=2\r\n" gives ["A=1", "B=2"]. A null rx throws here and
                // the method returns null; an empty rx gives an empty list.
                rx = rx.Replace("[0D][0A]", "");
                if ((rx != null) && (string.Compare(rx, "", false) != 0))
                {
                    ss = rx.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                }

                if ((ss != null))
                {
                    ls.AddRange(ss);
                }

                return ls;
            }

            catch (Exception ex)
            {
            }

            return default;
        }

        /// <summary>
        /// Takes the first line that starts with cmd, ignoring case, and returns its text after the
        /// first '=' up to any second '='. For example, "baud" on "BAUD=9600" gives "9600".
        /// Matching is by prefix, so "BA" also hits that line; when nothing matches, the result is
        /// null.
        /// </summary>
        public static string SearchCmd(string cmd, List<string> l)
        {
            try
            {
                var loopTo = l.Count - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    if (l[i].ToUpper().StartsWith(cmd.ToUpper()) && (l[i].IndexOf('=') >= 0))
                    {
                        var ss = l[i].Split('=');
                        if (((ss != null) && (ss.Length >= 2)))
                        {
                            return ss[1];
                        }
                    }
                }
            }

            catch (Exception ex)
            {
            }

            return default;
        }
    }
}
