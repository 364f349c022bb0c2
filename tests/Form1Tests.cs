/*
 * Clicks Form1's buttons and checks the static Program flags each click leaves behind.
 */
using System.Windows.Forms;
using Xunit;

namespace Installer.Tests
{
    public class Form1Tests
    {
        /// <summary>
        /// The flags are static and outlive a form, so each test clears them first. Show is needed
        /// because PerformClick does nothing on a control that cannot be selected, which is the
        /// case on a form never shown.
        /// </summary>
        private static Form1 ShowForm()
        {
            Program.UsbInstall = false;
            Program.HddInstall = false;
            Program.ExitNow = false;
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        [Fact]
        public void InstallOnUsbSetsUsbInstall()
        {
            // Controls are found by the Name set in InitializeComponent, so renaming one there
            // turns this cast into a null.
            Form1 form = ShowForm();
            ((RadioButton)form.Controls["usbRadioButton"]).Checked = true;
            ((Button)form.Controls["installButton"]).PerformClick();
            Assert.True(Program.UsbInstall);
            Assert.False(Program.HddInstall);
            Assert.False(Program.ExitNow);
        }

        [Fact]
        public void CancelSetsExitNow()
        {
            Form1 form = ShowForm();
            ((Button)form.Controls["cancelButton"]).PerformClick();
            // Cancel only calls Close; ExitNow comes from the FormClosed handler, because neither
            // install flag is set.
            Assert.True(Program.ExitNow);
            Assert.False(form.Visible);
        }
    }
}
