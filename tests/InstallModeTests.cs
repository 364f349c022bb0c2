/*
 * Checks switches that change what Installer.exe does with an HP_TOOLS volume: -hpbu installs the
 * BIOS update files, -nocopy only gives the volume a letter, and a missing payload file stops the
 * run.
 */
using System.IO;
using Xunit;

namespace Installer.Tests
{
    public class InstallModeTests
    {
        [Fact]
        public void HpbuInstallsTheBiosUpdateFiles()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), 0, 2))
            {
                machine.AddHpTools("DriveType=3", "DriveLetter=E:");

                Assert.Equal(0, machine.Run("-hpbu", "-s"));

                foreach (string File in Machine.HpBiosUpdateFiles)
                {
                    Assert.True(machine.Exists(@"E:\\MellaDor\BIOSUpdate\" + File), File + " not installed");
                }
                // -hpbu also makes the Current, New and Previous folders under MellaDor\BIOS.
                foreach (string Folder in new[] { "Current", "New", "Previous" })
                {
                    Assert.True(Directory.Exists(Path.Combine(machine.Folder, @"E:\\MellaDor\BIOS\" + Folder)), Folder + " not made");
                }
                // SystemDiags.efi stays absent, so -hpbu installs the BIOS files in place of
                // SystemDiags, not beside them.
                Assert.False(machine.Exists(@"E:\\MellaDor\SystemDiags\SystemDiags.efi"));
                Assert.Contains("Installation Completed Successfully", machine.Log);
            }
        }

        [Fact]
        public void NocopyMountsHpToolsAtTheFirstFreeDriveLetter()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), 0, 2))
            {
                // The DVD volume takes D:, and C: is the system volume, so the first free letter
                // is E:.
                machine.Set("Win32_Volume/Dvd", @"DeviceID=\\?\Volume{00000000-0000-0000-0000-0000000000d0}\", "DriveLetter=D:", "DriveType=5");
                machine.AddHpTools("DriveType=3");

                Assert.Equal(0, machine.Run("-nocopy", "-s"));

                Assert.Equal("E:", machine.Get("Win32_Volume/HpTools", "DriveLetter"));
                Assert.Contains(@"Mounting HP_TOOLS Partition at E:\", machine.Log);
                // No entry named E:... appears in the machine folder, so -nocopy assigned the
                // letter without copying anything.
                Assert.Empty(Directory.GetFileSystemEntries(machine.Folder, "E:*"));
            }
        }

        [Fact]
        public void MissingPayloadFileAbortsTheInstallation()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), 0, 2))
            {
                machine.AddHpTools("DriveType=3", "DriveLetter=E:");
                // One missing payload file is enough to abort. The exit code is left unchecked,
                // and only the log is read.
                machine.Delete(@"c:\windows\MellaDor\SystemDiags32.sig");

                machine.Run("-s");

                Assert.Contains("Files to copy not found.  Aborting Installation.", machine.Log);
                Assert.DoesNotContain("Installation Completed Successfully", machine.Log);
            }
        }
    }
}
