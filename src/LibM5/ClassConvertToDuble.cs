using System;
using Microsoft.VisualBasic;
using System.Diagnostics;

namespace LibM5
{
    public class ClassConvertToDuble
    {
        [DebuggerNonUserCode()]
        public ClassConvertToDuble()
        {
        }

        public static bool Tryparse(string s, ref double result)
        {
            bool ret = default;
            try
            {
                double r = ToDouble(s);
                if ((double.IsNaN(r)))
                {
                    return false;
                }

                else
                {
                    result = r;
                    return true;
                }
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        public static bool TryparseSingle(string str, ref float result)
        {
            double r;
            float rSingle;
            bool ret = default;
            try
            {
                r = ToDouble(str);
                // The cast never throws: a double beyond float range becomes infinity, so "1e40"
                // returns true with float.PositiveInfinity. Only NaN is rejected.
                rSingle = (float)r;

                if ((float.IsNaN(rSingle)))
                {
                    return false;
                }

                else
                {
                    result = rSingle;
                    return true;
                }
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        public static string ToDoubleToString(string str)
        {
            string ret = default;
            try
            {
                // A failed parse passes NaN on, so the result is the culture's NaN text rather
                // than null.
                ret = ToString(ToDouble(str));
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        public static string ToDoubleToStringOnlyNumbers(string str)
        {
            string ret = default;
            try
            {
                double dbl = ToDouble(str);

                if (double.IsNaN(dbl))
                {
                    return str;
                }

                ret = ToString(dbl);
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        public static float ToSingle(double d)
        {
            float ret = default;
            try
            {
                // Casting a double to a float does not throw: values out of range become infinity
                // and NaN stays NaN.
                ret = (float)d;
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        public static float ToSingle(string str)
        {
            float ret = default;
            try
            {
                // NaN from a failed parse is returned as float NaN, not 0.
                return (float)ToDouble(str);
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// Only '.' and ',' cultures are handled. Under ',' the text "3.14" becomes "3,14", and
        /// under '.' the text "1,5" becomes "1.5". With any other decimal separator res stays empty
        /// and the result is NaN. A null str makes Replace throw, and the catch also returns NaN.
        /// </summary>
        public static double ToDouble(string str)
        {
            double ret = default;

            try
            {
                string res = "";
                var c = System.Threading.Thread.CurrentThread.CurrentCulture;

                if ((string.Compare(c.NumberFormat.NumberDecimalSeparator, ",", false) == 0))
                {
                    res = str.Replace('.', ',');
                }

                if ((string.Compare(c.NumberFormat.NumberDecimalSeparator, ".", false) == 0))
                {
                    res = str.Replace(',', '.');
                }

                double dbl = default;
                // double.TryParse(string) uses the current culture, which matches the separator
                // chosen above.
                if (double.TryParse(res, out dbl))
                {
                    return dbl;
                }

                else
                {
                    return double.NaN;
                }
            }

            catch (Exception ex)
            {
                return double.NaN;
            }

            return ret;
        }

        public static string ToString(double d, string formato)
        {
            var c = System.Threading.Thread.CurrentThread.CurrentCulture;
            string res = "";
            string ret = "";
            try
            {
                // A null formato throws on Trim and the method returns the empty string. A blank
                // formato falls back to the default ToString.
                if ((string.Compare(formato.Trim(), "", false) != 0))
                {
                    // Strings.Format is the Visual Basic formatter, so formato takes VB format
                    // expressions such as "0.00".
                    ret = Strings.Format(d, formato);
                }

                else
                {
                    ret = d.ToString();
                }

                if ((string.Compare(c.NumberFormat.NumberDecimalSeparator, ",", false) == 0))
                {
                    res = ret.Replace('.', ',');
                }

                if ((string.Compare(c.NumberFormat.NumberDecimalSeparator, ".", false) == 0))
                {
                    res = ret.Replace(',', '.');
                }

                return ret;
            }

            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// The result is d.ToString() in the current culture's format; for example, 2.5 gives "2,5"
        /// under a ',' culture.
        /// </summary>
        public static string ToString(double d)
        {
            var c = System.Threading.Thread.CurrentThread.CurrentCulture;
            string res = "";
            string ret = "";
            try
            {
                ret = d.ToString();

                if ((string.Compare(c.NumberFormat.NumberDecimalSeparator, ",", false) == 0))
                {
                    res = ret.Replace('.', ',');
                }

                if ((string.Compare(c.NumberFormat.NumberDecimalSeparator, ".", false) == 0))
                {
                    res = ret.Replace(',', '.');
                }

                return ret;
            }

            catch (Exception ex)
            {
            }

            return ret;
        }
    }
}
