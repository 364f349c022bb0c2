/*
 * Turns command-line switches into static flags, optionally shows the interactive form, then finds
 * the HP_TOOLS partition, offers to create it if missing, and runs the install. Main returns 1
 * when the user declines or any step fails, and 0 otherwise.
 */
using System;
using System.Windows.Forms;

namespace Installer
{
    static class Program
    {
        public static bool UsbInstall = false;
        public static bool HddInstall = false;
        public static bool SkipFileCopy = false;
        public static bool HPBUInstall = false;
        /// <summary>
        /// Read only after the form closes; when set, Main returns 1 before any partition search.
        /// </summary>
        public static bool ExitNow = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            InstallPath ip;
            bool silent = false;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Matching is exact and case-sensitive, unknown arguments are ignored, and switches
            // can be combined in any order.
            foreach (string m in args)
            {
                if (m.Equals("-s")) { silent = true; }
                if (m.Equals("-usb")) { UsbInstall = true; }
                if (m.Equals("-hdd")) { HddInstall = true; }
                if (m.Equals("-nocopy")) { SkipFileCopy = true; }
                if (m.Equals("-hpbu")) { HPBUInstall = true; }
            }
                       

            // The form appears only when none of -s, -hdd or -usb is given, so "-nocopy" alone
            // still shows it.
            if (!silent && !HddInstall && !UsbInstall)
            {
                Application.Run(new Form1());
                if (ExitNow) { return(1); }
            }

            // Silent mode... try and locate the install folder
            ip = new InstallPath("HP_TOOLS", UsbInstall, silent, SkipFileCopy, HPBUInstall);

            DialogResult res;

            // Offer to create the partition if it cannot be found
            if (!ip.Find())
            {
                if (UsbInstall)
                {
                    res = ip.MessageDisplay("USB Drive with HP_TOOLS Partition not found.  Would you like to create it? ", MessageBoxButtons.YesNo);
                }
                else
                {
                    res = ip.MessageDisplay("HP_TOOLS Partition not found.  Would you like to create it? ", MessageBoxButtons.YesNo);
                }
                if (res == DialogResult.No) { return(1); }
                if (!ip.CreateInstallPartition()) { return(1); }
                // Find runs again because the install needs the newly created partition located
                // first.
                if (!ip.Find()) { return(1); }
            }

            ip.ExecuteInstall();
            // Returns 0 once ExecuteInstall is called, whatever that install's outcome.
            return(0);
        }
    }
}
