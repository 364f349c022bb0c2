/*
 * Asks whether to install to the hard drive or to a USB drive, and reports the answer through
 * static flags on Program. Install sets UsbInstall or HddInstall before it closes the form; any
 * other close sets ExitNow.
 */
using System;
using System.Windows.Forms;

namespace Installer
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void installButton_Click(object sender, EventArgs e)
        {
            if (usbRadioButton.Checked)
            {
                Program.UsbInstall = true;
            }
            else
            {
                Program.HddInstall = true;
            }
            // The flag is set before Close raises FormClosed, so Form1_FormClosed leaves ExitNow
            // false.
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Cancel, or closing the window any other way, ends the program with nothing done
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!Program.HddInstall && !Program.UsbInstall)
            {
                Program.ExitNow = true;
            }
        }
    }
}
