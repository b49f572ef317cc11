using System;
using System.Windows.Forms;

namespace Renrorix
{
    public static class Program
    {
        /// <summary>
        /// Starts the main window. An entry name on the command line stands in for the phonebook
        /// entry of the plugged converter.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormRenrorix(args.Length > 0 ? args[0] : null));
            // The link's worker threads loop for the life of the process; under Mono a plain
            // return would abort them and wait on their error boxes, so the process ends here.
            Environment.Exit(0);
        }
    }
}
