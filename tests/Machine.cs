/*
 * Tests build a machine with WithSystemDisk, add instances with Set or AddHpTools, call Run, and
 * read the outcome back with Get, Instances, Exists and Log. Dispose then removes the whole
 * folder. Instance paths use '/' and so become real sub-folders. Windows-style names such as
 * c:\windows\MellaDor\x contain no separator off Windows, so they stay one flat file or folder
 * name inside Folder, and the installer, run from Folder, sees them there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Installer.Tests
{
    // A stand-in machine in a folder of its own: WMI instances as folders of property files, the
    // payload files in c:\windows\MellaDor, and Installer.exe run in it under mono as a user starts it.
    internal sealed class Machine : IDisposable
    {
        /// <summary>
        /// CryptRSA.efi and CryptRSA32.efi are in both lists; the constructor's Union writes each
        /// name once.
        /// </summary>
        public static readonly string[] SystemDiagsFiles =
        {
            "SystemDiags.efi", "SystemDiags.sig", "SystemDiags.s09", "SystemDiags32.efi", "SystemDiags32.sig", "SystemDiags32.s09", "CryptRSA.efi", "CryptRSA32.efi"
        };
        public static readonly string[] HpBiosUpdateFiles =
        {
            "HpBiosUpdate.efi", "HpBiosUpdate.sig", "HpBiosUpdate.s09", "HpBiosUpdate32.efi", "HpBiosUpdate32.sig", "HpBiosUpdate32.s09", "CryptRSA.efi", "CryptRSA32.efi"
        };

        /// <summary>
        /// A new GUID per machine keeps tests apart. Folder is also the installer's working
        /// directory, where the WMI class folders are read.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "installer-machine-" + Guid.NewGuid().ToString("N"));

        public Machine()
        {
            // Each payload file holds its own name as its content.
            foreach (string File in SystemDiagsFiles.Union(HpBiosUpdateFiles))
            {
                Write(@"c:\windows\MellaDor\" + File, File);
            }
        }

        // Disk 0 with its one NTFS partition C: starting at 1 MiB, and the disk that much larger.
        public static Machine WithSystemDisk(long SystemPartitionSize, long FreeSpace, int Partitions = 1)
        {
            Machine machine = new Machine();
            // The disk size is the 1 MiB lead-in plus the partition plus the free space.
            // Partitions only sets the drive's reported count, and one partition instance is made
            // whatever its value.
            machine.Set("Win32_DiskDrive/Disk0", "Index=0", "InterfaceType=IDE", "Partitions=" + Partitions, "Size=" + (Mib(1) + SystemPartitionSize + FreeSpace));
            machine.Set("Win32_DiskPartition/Disk0Partition0", "DiskIndex=0", "Index=0", "StartingOffset=" + Mib(1), "Size=" + SystemPartitionSize, "Type=Installable File System");
            machine.Set("Win32_Volume/Disk0Partition0", @"DeviceID=\\?\Volume{00000000-0000-0000-0000-0000000000c0}\", "Label=Windows", "DriveLetter=C:", "DriveType=3", "FileSystem=NTFS");
            return machine;
        }

        /// <summary>
        /// Count is long, so the product is long; Mib(2048) = 2147483648 would overflow int.
        /// </summary>
        public static long Mib(long Count)
        {
            return Count * 1024 * 1024;
        }

        // A volume labelled HP_TOOLS (other properties as Name=Value) with no partition behind it.
        public void AddHpTools(params string[] Properties)
        {
            // The defaults are written first, so a caller's Label or FileSystem in Properties
            // overwrites them.
            Set("Win32_Volume/HpTools", @"DeviceID=\\?\Volume{00000000-0000-0000-0000-0000000000a1}\", "Label=HP_TOOLS", "FileSystem=FAT32");
            Set("Win32_Volume/HpTools", Properties);
        }

        // An instance such as Win32_Volume/HpTools, with its properties as Name=Value.
        public void Set(string Instance, params string[] Properties)
        {
            foreach (string Property in Properties)
            {
                // A property without '=' makes IndexOf return -1, and Substring then throws
                // ArgumentOutOfRangeException.
                int Equals = Property.IndexOf('=');
                Write(Path.Combine(Instance, Property.Substring(0, Equals)), Property.Substring(Equals + 1));
            }
        }

        public string Get(string Instance, string Property)
        {
            string File = Path.Combine(Folder, Instance, Property);
            // Trim strips all surrounding whitespace, slightly more than the line-end trim the
            // installer's reads apply. A missing property file gives null.
            return System.IO.File.Exists(File) ? System.IO.File.ReadAllText(File).Trim() : null;
        }

        public string[] Instances(string Class)
        {
            string ClassFolder = Path.Combine(Folder, Class);
            // Folder names are sorted so they compare with fixed arrays; a class with no folder
            // gives an empty array.
            return Directory.Exists(ClassFolder) ? Directory.GetDirectories(ClassFolder).Select(Path.GetFileName).OrderBy(Name => Name).ToArray() : new string[0];
        }

        public void Write(string File, string Text)
        {
            string Full = Path.Combine(Folder, File);
            // This creates the parent of a '/'-separated instance path. A flat backslash name has
            // Folder itself as its parent.
            Directory.CreateDirectory(Path.GetDirectoryName(Full));
            System.IO.File.WriteAllText(Full, Text);
        }

        public void Delete(string File)
        {
            System.IO.File.Delete(Path.Combine(Folder, File));
        }

        public bool Exists(string File)
        {
            return System.IO.File.Exists(Path.Combine(Folder, File));
        }

        public string Log
        {
            // This throws if the run never wrote the log file.
            get { return System.IO.File.ReadAllText(Path.Combine(Folder, @"c:\windows\MellaDor\Installer.log")); }
        }

        // Starts Installer.exe under mono in the machine, with the stand-ins on PATH, and returns its exit code.
        public int Run(params string[] Switches)
        {
            string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
            // Switches are joined with spaces and not quoted, so none may contain a space.
            ProcessStartInfo Start = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramFolder, "Installer.exe") + "\" " + string.Join(" ", Switches));
            Start.UseShellExecute = false;
            Start.WorkingDirectory = Folder;
            // The test output folder goes first on PATH, so programs the installer starts by name
            // are looked up there before anywhere else.
            Start.EnvironmentVariables["PATH"] = ProgramFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            // SystemDrive matches the C: volume that WithSystemDisk makes.
            Start.EnvironmentVariables["SystemDrive"] = "C:";
            using (Process Installer = Process.Start(Start))
            {
                // A run longer than 60 seconds fails the test here instead of returning an exit
                // code.
                Assert.True(Installer.WaitForExit(60000), "Installer.exe did not end");
                return Installer.ExitCode;
            }
        }

        public void Dispose()
        {
            // The recursive delete also removes everything the run created.
            Directory.Delete(Folder, true);
        }
    }
}
