/*
 * Runs Installer.exe in hard-drive mode on a machine whose system disk each test lays out, then
 * checks where SystemDiags lands and what WMI and the log show afterwards. The cases are an
 * HP_TOOLS volume with or without a drive letter, a missing one made in free space or after a
 * shrink, and a drive already reporting four partitions.
 */
using System.IO;
using Xunit;

namespace Installer.Tests
{
    public class HardDriveInstallTests
    {
        /// <summary>
        /// MountPath is either a drive root such as E:\ or C:\HP_TOOLS_tempmount\. It is joined by
        /// plain concatenation, so the result can hold a doubled backslash, which these tests take
        /// as it is.
        /// </summary>
        private static void AssertSystemDiagsInstalled(Machine machine, string MountPath)
        {
            foreach (string File in Machine.SystemDiagsFiles)
            {
                Assert.True(machine.Exists(MountPath + @"\MellaDor\SystemDiags\" + File), File + " not installed");
            }
            Assert.Contains("Installation Completed Successfully", machine.Log);
        }

        [Fact]
        public void HpToolsWithoutDriveLetterIsMountedFilledAndUnmounted()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(100000), 0, 2))
            {
                // A second volume labelled HP_TOOLS has a letter but DriveType 2 (removable). The
                // run must still choose the DriveType 3 volume, whose label hp_tools differs only
                // in case.
                machine.Set("Win32_Volume/Disk1Partition0", @"DeviceID=\\?\Volume{00000000-0000-0000-0000-0000000000b1}\", "Label=HP_TOOLS", "DriveLetter=F:", "DriveType=2", "FileSystem=FAT32");
                machine.AddHpTools("DriveType=3", "Label=hp_tools");

                // Only a volume without a letter is filled through the temporary mount. The test
                // expects that mount point and letter cleared and the folder gone afterwards.
                Assert.Equal(0, machine.Run("-hdd"));

                AssertSystemDiagsInstalled(machine, @"C:\HP_TOOLS_tempmount\");
                Assert.Contains("Partition: hp_tools - no Drive Letter", machine.Log);
                Assert.Null(machine.Get("Win32_Volume/HpTools", "MountPoint"));
                Assert.Null(machine.Get("Win32_Volume/HpTools", "DriveLetter"));
                Assert.False(Directory.Exists(Path.Combine(machine.Folder, @"C:\HP_TOOLS_tempmount\")));
            }
        }

        [Fact]
        public void HpToolsWithDriveLetterIsFilledThere()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(100000), 0, 2))
            {
                // With letter E: already set, the files go straight to E:\ and the letter stays.
                machine.AddHpTools("DriveType=3", "DriveLetter=E:");

                Assert.Equal(0, machine.Run("-s"));

                AssertSystemDiagsInstalled(machine, @"E:\");
                Assert.Equal("E:", machine.Get("Win32_Volume/HpTools", "DriveLetter"));
            }
        }

        // A gap of 2 GB after the partitions, or between them, takes HP_TOOLS without a shrink.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MissingHpToolsIsMadeInFreeSpace(bool GapBetweenPartitions)
        {
            // The disk is 1 + 10000 + 3000 = 13001 MiB, so free space starts at 10001 MiB, enough
            // for the 2048 MiB HP_TOOLS partition.
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), Machine.Mib(3000)))
            {
                if (GapBetweenPartitions)
                {
                    machine.Set("Win32_DiskDrive/Disk0", "Partitions=2");
                    // The 500 MiB partition at 12501 MiB ends at 13001, the disk's end. That
                    // leaves a 2500 MiB gap from 10001 to 12501 and nothing after it.
                    machine.Set("Win32_DiskPartition/Disk0Partition9", "DiskIndex=0", "Index=1", "StartingOffset=" + Machine.Mib(10001 + 2500), "Size=" + Machine.Mib(500), "Type=Installable File System");
                }

                Assert.Equal(0, machine.Run("-s"));

                // The new instance takes the next free partition name on disk 0: Partition1 alone,
                // or Partition2 when Partition9 already holds index 1.
                string Made = GapBetweenPartitions ? "Disk0Partition2" : "Disk0Partition1";
                Assert.Equal(Machine.Mib(10001).ToString(), machine.Get("Win32_DiskPartition/" + Made, "StartingOffset"));
                Assert.Equal(Machine.Mib(2048).ToString(), machine.Get("Win32_DiskPartition/" + Made, "Size"));
                // C: keeps its 10000 MiB, and the log has no "shrink", so the free space alone was
                // used.
                Assert.Equal(Machine.Mib(10000).ToString(), machine.Get("Win32_DiskPartition/Disk0Partition0", "Size"));
                Assert.Equal("HP_TOOLS", machine.Get("Win32_Volume/" + Made, "Label"));
                Assert.Equal("FAT32", machine.Get("Win32_Volume/" + Made, "FileSystem"));
                Assert.Equal("3", machine.Get("Win32_Volume/" + Made, "DriveType"));
                Assert.DoesNotContain("shrink", machine.Log);
                AssertSystemDiagsInstalled(machine, @"C:\HP_TOOLS_tempmount\");
            }
        }

        [Fact]
        public void MissingHpToolsIsMadeAfterShrinkingTheMainPartition()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), 0))
            {
                Assert.Equal(0, machine.Run("-s"));

                // With no free space, C: loses 2056 MiB, 8 more than the 2048 MiB HP_TOOLS gets:
                // 10000 - 2056 = 7944 MiB left.
                Assert.Equal(Machine.Mib(10000 - 2056).ToString(), machine.Get("Win32_DiskPartition/Disk0Partition0", "Size"));
                Assert.Equal(Machine.Mib(2048).ToString(), machine.Get("Win32_DiskPartition/Disk0Partition1", "Size"));
                Assert.Equal("HP_TOOLS", machine.Get("Win32_Volume/Disk0Partition1", "Label"));
                Assert.Contains("Diskpart (shrink) returned 0", machine.Log);
                AssertSystemDiagsInstalled(machine, @"C:\HP_TOOLS_tempmount\");
            }
        }

        [Fact]
        public void FourPartitionsOnTheMainDriveAreRefused()
        {
            using (Machine machine = Machine.WithSystemDisk(Machine.Mib(10000), Machine.Mib(3000), 4))
            {
                // The refusal rests on the drive's Partitions count of 4, since only one partition
                // instance exists. The run exits 1 and adds no partition.
                Assert.Equal(1, machine.Run("-s"));

                Assert.Contains("Main Drive already has four partitions. Creating HP_TOOLS Partitions is not possible", machine.Log);
                Assert.Equal(new[] { "Disk0Partition0" }, machine.Instances("Win32_DiskPartition"));
            }
        }
    }
}
