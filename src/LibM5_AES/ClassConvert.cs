using System.Text;

namespace LibM5_AES
{
    public static class ClassConvert
    {
        /// <summary>
        /// One character per byte, with the byte's value as its code.
        /// </summary>
        public static string BytesToASCII(byte[] b)
        {
            if (b == null) return "";
            StringBuilder sb = new StringBuilder(b.Length);
            foreach (byte x in b)
                sb.Append((char)x);
            return sb.ToString();
        }
    }
}
