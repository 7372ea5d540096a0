using System;
using System.Windows.Forms;
using Calvirix.Hipaa.ClaimAnalytics;

namespace Calvirix.Hipaa.ClaimAnalytics.Start
{
    static class Program
    {
        /// <summary>
        /// Opens the main window on the 837 database that the connection string names.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: ClaimAnalytics.exe \"Data Source=<folder of databases>;Initial Catalog=<837 database>\"");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args[0]));
            return 0;
        }
    }
}
