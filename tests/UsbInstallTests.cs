/*
 * Runs Installer.exe with -usb on a machine with a 13001 MiB system disk and, in most cases, an
 * 8000 MiB USB drive, then checks what the run makes on it. The cases are no USB drive, an empty
 * one that gets a new HP_TOOLS partition, and an existing volume that is relabelled only when it
 * is FAT32.
 */
using Xunit;

namespace Installer.Tests
{
    public class UsbInstallTests
    {
        private static Machine WithUsbDisk(int Partitions)
        {
            Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), Machine.Mib(3000));
            // The USB drive gets no partition instance; Partitions only sets its count, so a test
            // that passes 1 adds the volume itself.
            machine.Set("Win32_DiskDrive/Disk1", "Index=1", "InterfaceType=USB", "Partitions=" + Partitions, "Size=" + Machine.Mib(8000));
            return machine;
        }

        [Fact]
        public void NoUsbDiskEndsWithNothingMade()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), Machine.Mib(3000)))
            {
                // With no USB drive, the run exits 1, leaves C: as the only partition and volume,
                // and never logs InstallFiles.
                Assert.Equal(1, machine.Run("-usb", "-s"));

                Assert.Equal(new[] { "Disk0Partition0" }, machine.Instances("Win32_DiskPartition"));
                Assert.Equal(new[] { "Disk0Partition0" }, machine.Instances("Win32_Volume"));
                Assert.DoesNotContain("InstallFiles", machine.Log);
            }
        }

        [Fact]
        public void EmptyUsbDiskGetsHpToolsAndTheFiles()
        {
            using (Machine machine = WithUsbDisk(0))
            {
                Assert.Equal(0, machine.Run("-usb", "-s"));

                // The new partition starts at 1 MiB, and the drive's count goes from 0 to 1.
                Assert.Equal(Machine.Mib(1).ToString(), machine.Get("Win32_DiskPartition/Disk1Partition0", "StartingOffset"));
                Assert.Equal("1", machine.Get("Win32_DiskDrive/Disk1", "Partitions"));
                Assert.Equal("HP_TOOLS", machine.Get("Win32_Volume/Disk1Partition0", "Label"));
                Assert.Equal("FAT32", machine.Get("Win32_Volume/Disk1Partition0", "FileSystem"));
                // DriveType 2 marks the new volume removable, unlike the 3 of an HP_TOOLS volume
                // made on the hard drive.
                Assert.Equal("2", machine.Get("Win32_Volume/Disk1Partition0", "DriveType"));
                // Having no letter, the new volume is filled through C:\HP_TOOLS_tempmount\, as on
                // the hard drive.
                Assert.True(machine.Exists(@"C:\HP_TOOLS_tempmount\\MellaDor\SystemDiags\SystemDiags.efi"));
                Assert.Contains("Installation Completed Successfully", machine.Log);
            }
        }

        // Only a FAT or FAT32 removable volume is relabelled HP_TOOLS.
        [Theory]
        [InlineData("FAT32", 0)]
        [InlineData("NTFS", 1)]
        public void UsbVolumeIsRelabelledWhenFat(string FileSystem, int ExitCode)
        {
            using (Machine machine = WithUsbDisk(1))
            {
                // This is an existing volume labelled STICK on F:. For FAT32 the run exits 0,
                // relabels it HP_TOOLS and fills F:. For NTFS it exits 1 and leaves both the label
                // and F: as they were.
                machine.Set("Win32_Volume/Usb", @"DeviceID=\\?\Volume{00000000-0000-0000-0000-0000000000b1}\", "Label=STICK", "DriveLetter=F:", "DriveType=2", "FileSystem=" + FileSystem);

                Assert.Equal(ExitCode, machine.Run("-usb", "-s"));

                Assert.Equal(ExitCode == 0 ? "HP_TOOLS" : "STICK", machine.Get("Win32_Volume/Usb", "Label"));
                Assert.Equal(ExitCode == 0, machine.Exists(@"F:\\MellaDor\SystemDiags\SystemDiags.efi"));
            }
        }
    }
}
