/*
 * Starts the Windows Forms application: sets the Xceed Zip license key, sets up visual styles and
 * text rendering before any window exists, then runs the Main form until it closes.
 */
using System;

using System.Windows.Forms;



namespace Engineer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Xceed.Zip.Licenser.LicenseKey = "YOUR-XCEED-LICENSE-KEY";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Engineer.Forms.Main());
        }
    }
}
