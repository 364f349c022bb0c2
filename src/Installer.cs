/*
 * Finds, creates and fills a labelled volume that receives a fixed set of EFI files copied from a
 * working folder under the Windows directory. The constructor stores the label and mode flags,
 * clears the found-volume state and opens the log. Find searches volumes by label and drive type,
 * through WMI Win32_Volume on Windows major versions above 5 or through the kernel32 volume
 * enumeration otherwise. It records three things in shared fields: the volume GUID path, an access
 * path in HPTOOLSVOLPATH, and whether a drive letter exists. CreateInstallPartition relabels or
 * partitions a USB disk, or uses diskpart scripts to make a FAT32 partition on disk 0, shrinking
 * its largest installable-file-system partition if the user agrees. ExecuteInstall depends on the
 * state Find left: it mounts the volume when it has no letter, copies one of two file sets chosen
 * by m_HPBUInstall, and afterwards removes the temporary mount.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management; 

namespace Installer
{
    partial class InstallPath
    {
        /// <summary>
        /// Access path filled in by Find. When the volume has a letter it is the root, such as
        /// "E:\"; when it has none it is a relative folder such as "\TOOLS_tempmount\", which
        /// ExecuteInstall prefixes with the system drive. It stays empty until Find matches a
        /// volume.
        /// </summary>
        public string HPTOOLSVOLPATH = "";

        /// <summary>
        /// Minimum gap in bytes that GetCreatePartitionOffset accepts between partitions or at the
        /// end of disk 0. It is compared with the byte offsets and sizes that Win32_DiskPartition
        /// reports: 2048 × 1024 × 1024 = 2,147,483,648.
        /// </summary>
        public const UInt64 NewPartitionSize = 2048UL * 1024 * 1024;    // 2GB
        /// <summary>
        /// FindFirstVolume signals failure with a handle of -1. The handle is widened with ToInt64
        /// before this comparison so the test works in both 32-bit and 64-bit processes.
        /// </summary>
        public const int INVALID_HANDLE_VALUE = -1;
        
        /// <summary>
        /// Label that Find compares case-insensitively with each volume label. CreatePartition
        /// writes it when formatting, and CreateUsbInstallPartition writes it when relabelling.
        /// </summary>
        private string m_VolumeLabel;
        /// <summary>
        /// When true, Find accepts only removable volumes and CreateInstallPartition takes the USB
        /// path. When false, Find accepts only fixed volumes and partitions are created on disk 0.
        /// </summary>
        private bool m_UsbInstall;
        /// <summary>
        /// Volume GUID path of the matched volume, taken from FindFirstVolume/FindNextVolume or
        /// from the Win32_Volume DeviceID. Null means nothing was found: Find then returns false
        /// and MountInstallVolume refuses to mount.
        /// </summary>
        private string m_InstallPathVolGuid;
        /// <summary>
        /// Set by Find. False makes ExecuteInstall mount the volume itself before copying.
        /// </summary>
        private bool m_DriveLetterAssigned;
        /// <summary>
        /// When true, MessageDisplay shows nothing and answers Yes.
        /// </summary>
        private bool m_SilentMode;
        /// <summary>
        /// In ExecuteInstall this flag mounts an unlettered volume at a free drive letter and
        /// leaves it mounted. In both InstallFiles methods it skips all folder creation and
        /// copying.
        /// </summary>
        private bool m_SkipFileCopy;
        /// <summary>
        /// Chooses InstallFilesHPBU over InstallFiles in ExecuteInstall.
        /// </summary>
        private bool m_HPBUInstall;
        /// <summary>
        /// Null when the log could not be opened; LogFileMessage then writes nothing.
        /// </summary>
        private StreamWriter m_LogFileHandle;

        // Pinvoke functions to manage volume labels. 
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetVolumeMountPoint(String lpszVolumeMountPoint, String lpszVolumeName);
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool DeleteVolumeMountPoint(String lpszVolumeMountPoint);
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern UInt32 GetLastError();
        /// <summary>
        /// Writes the first volume GUID path into the buffer and returns a search handle. The
        /// caller passes that handle to FindNextVolume and must release it with FindVolumeClose.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr FindFirstVolume(StringBuilder lpszVolumeName, UInt32 BufferLength);
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool FindNextVolume(IntPtr FindVolumeHandle, StringBuilder lpszVolumeName, UInt32 BufferLength);
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool FindVolumeClose(IntPtr FindVolumeHandle);
        /// <summary>
        /// Returns nonzero on success. It fills the label and file system name into the
        /// StringBuilders, up to the sizes passed. The serial number and flag outputs are skipped
        /// with IntPtr.Zero.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern int GetVolumeInformation([MarshalAs(UnmanagedType.LPStr)]String lpRootPathName, StringBuilder lpVolumeNameBuffer, int nVolumeNameSize,
                        IntPtr lpVolumeSerialNumber, IntPtr lpMaximumComponentLength, IntPtr lpFileSystemFlags,
                        StringBuilder lpFileSystemNameBuffer, int nFileSystemNameSize);
        /// <summary>
        /// The API fills the buffer with a list of null-terminated paths. Find_XP passes a string
        /// of nulls and reads it back up to the first null.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetVolumePathNamesForVolumeNameW([MarshalAs(UnmanagedType.LPWStr)]String lpszVolumeName, [MarshalAs(UnmanagedType.LPWStr)]String lpszVolumePathNames, UInt32 BufferLength, ref UInt32 ReturnedLength);

        /// <summary>
        /// The returned codes line up with System.IO.DriveType values, so Removable and Fixed can
        /// be compared directly.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern DriveType GetDriveType([MarshalAs(UnmanagedType.LPStr)]String lpRootPathName);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetVolumeLabel(String lpRootPathName, String lpVolumeName);

        /// <summary>
        /// Bitmask of drive letters in use, where bit 0 is A, bit 1 is B and so on; 0 means the
        /// call failed.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern int GetLogicalDrives();
        

        /// <summary>
        /// Only records settings; Find must run before ExecuteInstall because ExecuteInstall reads
        /// the state Find sets.
        /// </summary>
        public InstallPath(String VolumeLabel, bool UsbInstall, bool SilentMode, bool SkipFileCopy, bool HPBUInstall)
        {
            m_VolumeLabel = VolumeLabel;
            m_UsbInstall = UsbInstall;
            m_SilentMode = SilentMode;
            m_DriveLetterAssigned = false;
            m_InstallPathVolGuid = null;
            m_SkipFileCopy = SkipFileCopy;
            m_HPBUInstall = HPBUInstall;
            // The working folder is created first so the log can open inside it. StreamWriter with
            // a path overwrites any log from an earlier run.
            try
            {
                System.IO.Directory.CreateDirectory("c:\\windows\\MellaDor"); 
                m_LogFileHandle = new StreamWriter("c:\\windows\\MellaDor\\Installer.log");
            }
            catch
            {
                // A failure to create the folder or open the log is swallowed, and the installer
                // then runs without logging.
                m_LogFileHandle = null;
            }
        }
        /// <summary>
        /// Flushes after every line so the log is complete even if the process ends before the
        /// writer is closed.
        /// </summary>
        public void LogFileMessage(String MessageString)
        {
            if (m_LogFileHandle != null)
            {
                m_LogFileHandle.WriteLine(MessageString);
                m_LogFileHandle.Flush();
            }
        }
        /// <summary>
        /// Windows major version 5 is XP and versions above 5 are Vista and later, which have the
        /// Win32_Volume WMI class. The result comes only from whether m_InstallPathVolGuid is set.
        /// </summary>
        public bool Find()
        {
            LogFileMessage("Searching for "+m_VolumeLabel+" partitions. ");
            if (Environment.OSVersion.Version.Major > 5) 
            {
                this.Find_Vista();
            }
            else
            {
                this.Find_XP();
            }
            if (m_InstallPathVolGuid != null)
            {
                return true;
            }
            return false;
        }

        
        /// <summary>
        /// Walks every volume WMI reports and logs each label it sees. The first volume whose label
        /// matches m_VolumeLabel and whose drive type fits the install mode wins, and the loop
        /// stops there.
        /// </summary>
        private void Find_Vista()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_Volume");
                ManagementObjectCollection collection = searcher.Get();

                PropertyDataCollection properties;

                String PartitionLabel = null;
                String DriveLetter = null;
                
                foreach (ManagementObject obj in collection)
                {                    
                    properties = obj.Properties;
                    if (properties["Label"].Value != null)
                    {
                        LogFileMessage("Partition: " + properties["Label"].Value.ToString()); 
                    }
                    // WMI leaves Label and DriveLetter null when a volume has none, so both are
                    // read null-safely before comparing.
                    PartitionLabel = (properties["Label"].Value == null) ? null : properties["Label"].Value.ToString();
                    DriveLetter = (properties["DriveLetter"].Value == null) ? null : properties["DriveLetter"].Value.ToString();
                    if ((PartitionLabel != null) && PartitionLabel.Equals(m_VolumeLabel, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Win32_Volume reports DriveType as a number. A volume with the right
                        // label but another type, such as network or optical, is passed over.
                        if (((m_UsbInstall) && (Convert.ToInt32(properties["DriveType"].Value) == (int)DriveType.Removable)) ||
                            ((!m_UsbInstall) && (Convert.ToInt32(properties["DriveType"].Value) == (int)DriveType.Fixed)))
                        {
                            // Check to see if a drive letter is assigned
                            if (DriveLetter == null)
                            {
                                // no drive letter - use a temporary mount point
                                HPTOOLSVOLPATH = "\\" + m_VolumeLabel + "_tempmount\\";
                                // DeviceID holds the volume GUID path, which MountInstallVolume
                                // later hands to SetVolumeMountPoint.
                                LogFileMessage("Partition: " + properties["Label"].Value.ToString() + " - no Drive Letter");
                                m_InstallPathVolGuid = obj.Properties["DeviceID"].Value.ToString();
                                m_DriveLetterAssigned = false;
                                break;
                            }
                            else if (DriveLetter != null)
                            {
                                // Win32_Volume gives DriveLetter as "E:" without a backslash, so
                                // this yields "E:\".
                                HPTOOLSVOLPATH = DriveLetter + "\\";
                                LogFileMessage("Partition: " + properties["Label"].Value.ToString() + " - Drive Letter");
                                m_InstallPathVolGuid = obj.Properties["DeviceID"].Value.ToString();
                                m_DriveLetterAssigned = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A WMI failure is only reported. Find then returns false unless a GUID was
                // already stored.
                MessageDisplay("Exception: " + e.Message, MessageBoxButtons.OK);
            }
        }
        // Windows XP has no Win32_Volume: walk the volumes with the volume functions instead
        private void Find_XP()
        {
            // These sizes are in characters. Each StringBuilder's maximum capacity equals the size
            // passed to the API, so the API never writes past the buffer.
            const int BufferSize = 1024;
            const int VBufferSize = 64;
            const int FBufferSize = 64;
            StringBuilder volumeName = new StringBuilder(BufferSize, BufferSize);
            StringBuilder volume_label = new StringBuilder(VBufferSize, VBufferSize);
            StringBuilder file_system = new StringBuilder(FBufferSize, FBufferSize);
            // Output buffer for GetVolumePathNamesForVolumeNameW. A null in position 0 after the
            // call means the volume has no drive letter or folder path.
            String VolumePathNames = new String('\0', BufferSize);
            UInt32 ReturnedLength = 0;

            IntPtr VolumeHandle = FindFirstVolume(volumeName, BufferSize);
            // Either there are no volumes or enumeration failed. The method returns with nothing
            // recorded, so Find returns false.
            if (VolumeHandle.ToInt64() == INVALID_HANDLE_VALUE)
            {
                return;
            }
            // A do-while loop is used because FindFirstVolume has already produced the first name.
            // FindNextVolume returns false after the last volume, which ends the loop.
            do
            {
                // Volumes whose information cannot be read are skipped without being logged.
                if (GetVolumeInformation(volumeName.ToString(), volume_label, VBufferSize, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, file_system, FBufferSize) != 0)
                {
                    if (volume_label.Length != 0)
                    {
                        LogFileMessage("Partition: " + volume_label.ToString());
                    }
                    if (volume_label.ToString().Equals(m_VolumeLabel, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Called with the GUID path and its trailing backslash, exactly as the
                        // enumeration returned it.
                        DriveType dt = GetDriveType(volumeName.ToString());
                        if (((m_UsbInstall) && (dt == DriveType.Removable)) ||
                            ((!m_UsbInstall) && (dt == DriveType.Fixed)))
                        {
                            // The GUID is stored before the path lookup, so both branches below
                            // leave it set.
                            m_InstallPathVolGuid = volumeName.ToString();
                            if (GetVolumePathNamesForVolumeNameW(volumeName.ToString(), VolumePathNames, BufferSize, ref ReturnedLength) && (VolumePathNames[0] != '\0'))
                            {
                                // Takes the first path only: a buffer holding "E:\", a null and a
                                // second null gives "E:\". A folder mount path counts as assigned
                                // in the same way a letter does.
                                HPTOOLSVOLPATH = VolumePathNames.Substring(0, VolumePathNames.IndexOf('\0'));
                                LogFileMessage("Partition: " + volume_label.ToString() + " - Drive Letter");
                                m_DriveLetterAssigned = true;
                            }
                            else
                            {
                                // no drive letter - use a temporary mount point
                                HPTOOLSVOLPATH = "\\" + m_VolumeLabel + "_tempmount\\";
                                LogFileMessage("Partition: " + volume_label.ToString() + " - no Drive Letter");
                                m_DriveLetterAssigned = false;
                            }
                            // Stops at the first match. The handle is still closed after the loop.
                            break;
                        }
                    }
                }
            } while (FindNextVolume(VolumeHandle, volumeName, BufferSize));
            FindVolumeClose(VolumeHandle);
        }
        /// <summary>
        /// Non-USB mode works only on disk 0. It refuses a disk that already has four partitions
        /// and looks for at least NewPartitionSize bytes of free space. On Vista or later it can
        /// shrink the main partition and look again. It then runs CreatePartition on disk 0.
        /// </summary>
        public bool CreateInstallPartition()
        {
            UInt64 DiskSize = 0;
            UInt32 PartitionCount = 0;
            UInt64 CreatePartitionOffset = 0;

            if (m_UsbInstall)
            {
                return CreateUsbInstallPartition();
            }
            // Find the Main Hard Drive
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_DiskDrive Where Index=0");
            // The query is limited to Index=0, so the loop runs at most once. If disk 0 is absent,
            // DiskSize stays 0.
            ManagementObjectCollection collection = searcher.Get();
            PropertyDataCollection properties;

            foreach (ManagementObject obj in collection)
            {
                properties = obj.Properties;
                PartitionCount = Convert.ToUInt32(properties["Partitions"].Value);
                LogFileMessage("CreateInstallVolume(): Partition Count " + Convert.ToString(PartitionCount));

                // Four is the limit of primary partitions on an MBR disk.
                if (PartitionCount >= 4)
                {
                    // There are already 4 partitions.Cannot create a new one. 
                    MessageDisplay("Main Drive already has four partitions. Creating " + m_VolumeLabel + " Partitions is not possible", MessageBoxButtons.OK);
                    LogFileMessage("Main Drive already has four partitions. Creating " + m_VolumeLabel + " Partitions is not possible");
                    return false;
                }
                // Get the Disk Size
                DiskSize = Convert.ToUInt64(properties["Size"].Value);
            }
            // Zero from GetCreatePartitionOffset means no gap large enough was found.
            CreatePartitionOffset = GetCreatePartitionOffset(DiskSize);
            if (CreatePartitionOffset == 0)
            {
                // Not enough space to from a new partition.
                if (Environment.OSVersion.Version.Major < 6)
                {
                    MessageDisplay("No space available for creating " + m_VolumeLabel + " partition.", MessageBoxButtons.OK);
                    LogFileMessage("No space available for creating " + m_VolumeLabel + " partition.");
                    return false;
                }
                else
                {
                    // In silent mode MessageDisplay returns Yes, so the shrink goes ahead without
                    // asking anyone.
                    DialogResult dr = MessageDisplay("No space available for creating " + m_VolumeLabel + " partition. Would you like to shrink the main partition create it? This will not result in any data loss.", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.No)
                    {
                        return false;
                    }
                    else
                    {
                        if (!ShrinkMainPartition())
                        {
                            return false;
                        }
                    }
                    // Scans again after shrinking, because the freed space now lies after the
                    // shrunk partition and can form the required gap.
                    CreatePartitionOffset = GetCreatePartitionOffset(DiskSize);
                    if (CreatePartitionOffset == 0)
                    {
                        return false;
                    }
                }
            }

            // Creation uses disk 0 here. USB installs were already routed to
            // CreateUsbInstallPartition.
            if (!CreatePartition(0, CreatePartitionOffset))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the first disk whose WMI InterfaceType equals "USB" exactly. A disk with no
        /// partitions gets a new one. Otherwise, the first removable FAT or FAT32 volume that
        /// accepts the label is relabelled; this volume walk matches by file system and drive type
        /// only, not by disk index.
        /// </summary>
        public bool CreateUsbInstallPartition()
        {
            // -1 marks that no USB disk has been found yet, and the check below depends on it.
            Int32 intDiskIndex = -1;
            Int32 PartitionCount = -1;
            String DiskInterfaceType;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_DiskDrive");
            ManagementObjectCollection collection = searcher.Get();
            PropertyDataCollection properties;

            // Find the attached USB drive 
            foreach (ManagementObject obj in collection)
            {
                properties = obj.Properties;
                DiskInterfaceType = properties["InterfaceType"].Value.ToString();
                if (DiskInterfaceType.Equals("USB"))
                {
                    intDiskIndex = Convert.ToInt32(properties["Index"].Value);
                    PartitionCount = Convert.ToInt32(properties["Partitions"].Value);
                    break;
                }
            }
            // Still -1 after the loop means no disk reported InterfaceType "USB".
            if (intDiskIndex == -1)
            {
                // No USB Drives attached
                MessageDisplay("No USB drive available for installation.", MessageBoxButtons.OK);
                return false;
            }

            // With no partitions the whole disk can be used, and CreatePartition runs on the USB
            // disk's index with 1024 × 1024 = 1,048,576 as the offset.
            if (PartitionCount == 0)
            {
                //1 Meg offset from front of disk
                if (CreatePartition((UInt32)intDiskIndex, 1024 * 1024))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else // already a partition, check if we can label it for installation
            {
                const int BufferSize = 1024;
                const int VBufferSize = 64;
                const int FBufferSize = 64;
                StringBuilder volumeName = new StringBuilder(BufferSize, BufferSize);
                StringBuilder volume_label = new StringBuilder(VBufferSize, VBufferSize);
                StringBuilder file_system = new StringBuilder(FBufferSize, FBufferSize);

                IntPtr VolumeHandle = FindFirstVolume(volumeName, BufferSize);
                if (VolumeHandle.ToInt64() != INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        if (GetVolumeInformation(volumeName.ToString(), volume_label, VBufferSize, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, file_system, FBufferSize) != 0)
                        {
                            DriveType dt = GetDriveType(volumeName.ToString());
                            // The file system name must be exactly "FAT" or "FAT32", so NTFS or
                            // exFAT volumes are left alone.
                            if (file_system.ToString() == "FAT" || file_system.ToString() == "FAT32")
                            {
                                if (dt == DriveType.Removable)
                                {
                                    // The first volume that accepts the new label ends the search
                                    // with true.
                                    if (SetVolumeLabel(volumeName.ToString(), m_VolumeLabel))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }

                    } while (FindNextVolume(VolumeHandle, volumeName, BufferSize));
                    FindVolumeClose(VolumeHandle);
                }
                // Reached when no volume qualifies, or when the volume enumeration could not
                // start.
                return false;
            }
        }
        
        // Gets an available Partition Offset (assuming they are sorted by Offset)
        private UInt64 GetCreatePartitionOffset(UInt64 DiskSize)
        {
            // Walks the disk 0 partitions in the order WMI returns them and tracks where the
            // previous partition ended. The first gap of at least NewPartitionSize wins; failing
            // that, the space after the last partition is tried. Example: one partition at
            // 1,048,576 with size 500,000,000,000 leaves a leading gap of only 1,048,576. It sets
            // lastOffsetEnd to 500,001,048,576. A 500,107,862,016-byte disk then leaves
            // 106,813,440 bytes at the end, which is below 2,147,483,648, so the method returns 0.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_DiskPartition Where DiskIndex=0");
            ManagementObjectCollection collection = searcher.Get();
            PropertyDataCollection properties;
            UInt64 lastOffsetEnd = 0;
            UInt64 CreatePartitionOffset = 0;
            UInt64 tempOffset;
            UInt64 tempSize;
            UInt32 PartitionCount = 0;

            // search through all the partitions, see if there is a gap
            // no more than 4 partitions on an MBR disk so shouldn't be that bad
            foreach (ManagementObject obj in collection)
            {
                properties = obj.Properties;
                tempOffset = Convert.ToUInt64(properties["StartingOffset"].Value);
                tempSize = Convert.ToUInt64(properties["Size"].Value);
                if ((tempOffset - lastOffsetEnd) >= NewPartitionSize)
                {
                    CreatePartitionOffset = lastOffsetEnd;
                    break;
                }
                // The next partition's gap is measured from here, the end of this partition in
                // bytes.
                lastOffsetEnd = tempOffset + tempSize; //update for next time
                PartitionCount++;
            }
            //if all partitions were scanned, and CreatePartitionOffset is still 0, then there may be space at the end of disk
            if (CreatePartitionOffset == 0 && lastOffsetEnd < DiskSize)
            {
                // The earlier check guarantees DiskSize is above lastOffsetEnd, so this unsigned
                // subtraction cannot wrap.
                if (DiskSize - lastOffsetEnd >= NewPartitionSize)
                {
                    CreatePartitionOffset = lastOffsetEnd;
                }
            }

            return (CreatePartitionOffset);
        }
        /// <summary>
        /// Creates and formats a FAT32 primary partition of PartitionSize megabytes on the given
        /// disk through diskpart scripts. The scripts are written to the working folder under names
        /// made from new GUIDs, so runs do not collide. On Vista and later one script creates,
        /// formats and labels the partition. On XP the partition is mounted on a temporary folder,
        /// formatted with format, and then unmounted.
        /// </summary>
        private bool CreatePartition(UInt32 /*__in*/ DiskIndex, UInt64 /*__in*/ Offset)
        {
            String ActionScriptFileName;
            String TempMountPoint;
            UInt64 PartitionSize;

            // New partition must be at least this big
            PartitionSize = 2048;

            ActionScriptFileName = Guid.NewGuid().ToString() + ".tmp";
            // A GUID-named folder used only by the XP branch, as an empty directory for the new
            // partition to mount on.
            TempMountPoint = "c:\\windows\\MellaDor\\" + Guid.NewGuid().ToString();


            if (Environment.OSVersion.Version.Major > 5) // Vista or above
            {
                // Removes quotes and line breaks from the label. A quote would end the quoted
                // LABEL value early, and a line break would start a new diskpart command. A null
                // label becomes empty.
                String SafeLabel = (m_VolumeLabel ?? "").Replace("\"", "").Replace("\r", "").Replace("\n", "");
                StreamWriter actionScriptFile = new StreamWriter(@"c:\windows\MellaDor\" + ActionScriptFileName);
                // diskpart runs these lines in order: select the disk, create the partition on the
                // selected disk, quick-format the new partition, then exit so the process ends.
                actionScriptFile.WriteLine("Select disk " + DiskIndex.ToString());
                actionScriptFile.WriteLine("Create partition primary size=" + PartitionSize.ToString());
                actionScriptFile.WriteLine("Format FS=FAT32 LABEL=\"" + SafeLabel + "\" QUICK");
                actionScriptFile.WriteLine("exit");
                actionScriptFile.Close();

                System.Diagnostics.Process DiskPartProcess = new System.Diagnostics.Process();
                DiskPartProcess.EnableRaisingEvents = false;
                DiskPartProcess.StartInfo.FileName = "diskpart";
                DiskPartProcess.StartInfo.Arguments = @"/s c:\windows\MellaDor\" + ActionScriptFileName;
                DiskPartProcess.Start();
                // WaitForExit blocks until diskpart finishes, so ExitCode is valid on the next
                // line.
                DiskPartProcess.WaitForExit();
                LogFileMessage("Diskpart (create) returned " + Convert.ToString(DiskPartProcess.ExitCode));
                // A nonzero exit code is taken as failure, and the method returns before the
                // script file is deleted.
                if (DiskPartProcess.ExitCode != 0)
                {
                    return false;
                }
                File.Delete(@"c:\windows\MellaDor\" + ActionScriptFileName);
            }
            else // XP
            {
                // The folder must exist and be empty before diskpart can assign the new partition
                // to it as a mount point.
                Directory.CreateDirectory(TempMountPoint);
                
                // diskpart (assign mount point) command
                StreamWriter actionScriptFile = new StreamWriter(@"c:\windows\MellaDor\" + ActionScriptFileName);
                actionScriptFile.WriteLine("Select disk " + DiskIndex.ToString());
                actionScriptFile.WriteLine("Create partition primary size=" + PartitionSize.ToString());
                // Mounting on a folder gives format a path to the new partition without using a
                // drive letter.
                actionScriptFile.WriteLine("Assign mount=" + TempMountPoint);
                actionScriptFile.WriteLine("exit");
                actionScriptFile.Close();

                System.Diagnostics.Process DiskPartProcess = new System.Diagnostics.Process();
                DiskPartProcess.EnableRaisingEvents = false;
                DiskPartProcess.StartInfo.FileName = "diskpart";
                DiskPartProcess.StartInfo.Arguments = "/s c:\\windows\\MellaDor\\" + ActionScriptFileName;
                DiskPartProcess.Start();
                DiskPartProcess.WaitForExit();
                LogFileMessage("Diskpart (create) returned " + Convert.ToString(DiskPartProcess.ExitCode));
                if (DiskPartProcess.ExitCode != 0)
                {
                    return false;
                }
                File.Delete(@"c:\windows\MellaDor\" + ActionScriptFileName);

                //format volume as FAT32
                System.Diagnostics.Process FormatProcess = new System.Diagnostics.Process();
                FormatProcess.EnableRaisingEvents = false;
                FormatProcess.StartInfo.FileName = "format";
                // The arguments name the mounted folder, the file system and the label, for
                // example "c:\...\<guid> /FS:FAT32 /V:TOOLS /y".
                FormatProcess.StartInfo.Arguments = TempMountPoint + " /FS:FAT32 /V:" + m_VolumeLabel + " /y";
                FormatProcess.Start();
                FormatProcess.WaitForExit();
                LogFileMessage("Format returned " + Convert.ToString(FormatProcess.ExitCode));
                if (FormatProcess.ExitCode != 0)
                {
                    return false;
                }

                // Dismount the XP style partition
                // diskpart (remove mount point) command
                actionScriptFile = new StreamWriter(@"c:\windows\MellaDor\" + ActionScriptFileName);
                actionScriptFile.WriteLine("Select disk " + DiskIndex.ToString());
                // The volume is selected by its mount path so that Remove detaches that exact
                // mount. This leaves the folder empty, which Directory.Delete below needs.
                actionScriptFile.WriteLine("Select volume=" + TempMountPoint);
                actionScriptFile.WriteLine("Remove mount=" + TempMountPoint);
                actionScriptFile.WriteLine("exit");
                actionScriptFile.Close();

                DiskPartProcess = new System.Diagnostics.Process();
                DiskPartProcess.EnableRaisingEvents = false;
                DiskPartProcess.StartInfo.FileName = "diskpart";
                DiskPartProcess.StartInfo.Arguments = "/s c:\\windows\\MellaDor\\" + ActionScriptFileName;
                DiskPartProcess.Start();
                DiskPartProcess.WaitForExit();
                LogFileMessage("Diskpart (remove) returned " + Convert.ToString(DiskPartProcess.ExitCode));
                if (DiskPartProcess.ExitCode != 0)
                {
                    return false;
                }
                File.Delete(@"c:\windows\MellaDor\" + ActionScriptFileName);
                Directory.Delete(TempMountPoint);
            }
            return true;                                    
        }

        // Shrinks the Main Drive (assuming that it is Disk 0) to make a space for adding a new Partition.
        private bool ShrinkMainPartition()
        {
            String ActionScriptFileName;
            // Gets the 1-based number that diskpart expects, or -1 when disk 0 has no
            // installable-file-system partition.
            Int32 MainNtfsPartition = FindMainNtfsPartition();

            if (MainNtfsPartition == -1)
            {
                return (false);
            }
            ActionScriptFileName = System.Guid.NewGuid().ToString() + ".tmp";
            // Used as both desired and minimum size, so diskpart shrinks by exactly this many
            // megabytes or fails. 2056 MB is 2,155,872,256 bytes, more than NewPartitionSize, so
            // the freed space can pass the re-scan in CreateInstallPartition.
            UInt64 ShrinkSizeMB = 2056;

            StreamWriter actionScriptFile = new StreamWriter(@"c:\windows\MellaDor\" + ActionScriptFileName);
            // Always disk 0, matching the disk that GetCreatePartitionOffset and
            // FindMainNtfsPartition examine.
            actionScriptFile.WriteLine("Select disk 0");
            actionScriptFile.WriteLine("Select partition " + MainNtfsPartition.ToString());
            actionScriptFile.WriteLine("Shrink desired=" + ShrinkSizeMB.ToString() + " minimum=" + ShrinkSizeMB.ToString());
            actionScriptFile.WriteLine("exit");
            actionScriptFile.Close();

            System.Diagnostics.Process DiskPartProcess = new System.Diagnostics.Process();
            DiskPartProcess.EnableRaisingEvents = false;
            DiskPartProcess.StartInfo.FileName = "diskpart";
            DiskPartProcess.StartInfo.Arguments = "/s c:\\windows\\MellaDor\\" + ActionScriptFileName;
            DiskPartProcess.Start();
            DiskPartProcess.WaitForExit();
            LogFileMessage("Diskpart (shrink) returned " + Convert.ToString(DiskPartProcess.ExitCode));
            if (DiskPartProcess.ExitCode != 0)
            {
                return false;
            }
            File.Delete(@"c:\windows\MellaDor\" + ActionScriptFileName);
            return true;
        }

        /// <summary>
        /// Picks the largest partition on disk 0 whose WMI Type is "Installable File System". The
        /// comparison is strictly greater, so of two equal sizes the first one listed is kept. WMI
        /// Index is zero-based while diskpart numbers partitions from 1: Index 1 becomes "Select
        /// partition 2".
        /// </summary>
        private Int32 /*__out*/ FindMainNtfsPartition()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_DiskPartition Where DiskIndex=0");
            ManagementObjectCollection collection = searcher.Get();
            PropertyDataCollection properties;
            String PartitionType;
            UInt64 PartitionSize;
            UInt32 PartitionIndex;

            Int32 PartitionSelectNumber = -1;
            UInt64 TempPartitionSize = 0;

            foreach (ManagementObject obj in collection)
            {
                properties = obj.Properties;
                PartitionType = properties["Type"].Value.ToString();
             
                PartitionSize = Convert.ToUInt64(properties["Size"].Value);
                PartitionIndex = Convert.ToUInt32(properties["Index"].Value);

                // Logs the 1-based number, the same numbering diskpart and the final log line use.
                LogFileMessage("FindMainNtfsPartition: Partition " + Convert.ToString(PartitionIndex + 1) + " is Type " + PartitionType);

                if ((PartitionType == "Installable File System") && (PartitionSize > TempPartitionSize))
                {
                    PartitionSelectNumber = (Int32)PartitionIndex + 1;
                    TempPartitionSize = PartitionSize;
                }
            }

            LogFileMessage("Main NTFS Partition on Disk 0 is Partition " + Convert.ToString(PartitionSelectNumber));
            return PartitionSelectNumber;
        }

        /// <summary>
        /// Returns the bit number of the first free letter from C onward; bits 0 and 1, A and B,
        /// are skipped. Example: mask 0x1C marks C, D and E as used; bits 2 to 4 are set and bit 5
        /// is clear, so the result is 5, meaning F. It returns 0 when the mask is 0 or C through Z
        /// are all taken.
        /// </summary>
        private Int32 /*__out*/ FindAvailableDriveLetter()
        {
            Int32 Drivemask;
            Int32 Shiftbit;

            Drivemask = GetLogicalDrives();
            if (Drivemask != 0)
            {
                for (Shiftbit = 2; Shiftbit < 26; Shiftbit++)
                {
                    if (((Drivemask >> Shiftbit) & 1) == 0)
                    {
                        // Found Available drive letter
                        return Shiftbit;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Chooses where the volume will be reached, mounts it if it has no letter, and copies the
        /// chosen file set there. The finally block unmounts only what this call mounted, and only
        /// when files were copied, so skip-copy mode leaves the volume on its new letter.
        /// </summary>
        public void ExecuteInstall()
        {
            string MountPath;
            bool DriveMounted = false;

            LogFileMessage("ExecuteInstall() ");

            if (!m_DriveLetterAssigned)
            {
                if (m_SkipFileCopy)
                {
                    Int32 DriveLetter;

                    DriveLetter = FindAvailableDriveLetter();
                    // Turns the bit number into a root path: 5 gives 'A' + 5 = 'F', so "F:\".
                    MountPath = (char)('A' + DriveLetter) + ":\\";
                    LogFileMessage("Mounting HP_TOOLS Partition at " + MountPath);
                }
                else
                {
                    // SystemDrive is a drive such as "C:" with no backslash, and HPTOOLSVOLPATH
                    // here starts with one. With label TOOLS this gives "C:\TOOLS_tempmount\".
                    MountPath = string.Format("{0}{1}", Environment.GetEnvironmentVariable("SystemDrive"), HPTOOLSVOLPATH);
                }
            }
            else
            {
                MountPath = HPTOOLSVOLPATH;
            }
            try
            {
                if (!m_DriveLetterAssigned)
                {
                    // The partition has no drive letter, so mount it first
                    DriveMounted = MountInstallVolume(MountPath);
                    if (DriveMounted)
                    {
                        if (m_HPBUInstall)
                        {
                            InstallFilesHPBU(MountPath);
                        }
                        else
                        {
                            InstallFiles(MountPath);
                        }
                    }
                }
                else
                {
                    if (m_HPBUInstall)
                    {
                        InstallFilesHPBU(MountPath);
                    }
                    else
                    {
                        InstallFiles(MountPath);
                    }
                }
            }
            finally
            {
                // This runs even when copying throws, so the temporary mount folder is detached
                // and removed before the exception leaves the method.
                if (DriveMounted && !m_SkipFileCopy)
                {
                    UnmountInstallVolume(MountPath);
                }
            }
        }
        /// <summary>
        /// Mounts the found volume at the given path using its GUID path, and returns false when
        /// Find recorded no volume. The folder is created only for a temporary folder mount; in
        /// skip-copy mode the path is a drive root, which SetVolumeMountPoint assigns as a letter.
        /// </summary>
        private bool MountInstallVolume(String mountPoint)
        {
            if (m_InstallPathVolGuid == null)
            {
                return false;
            }
            if (!m_SkipFileCopy)
            {
                System.IO.Directory.CreateDirectory(mountPoint);
            }
            bool rc;
            UInt32 err;
            // SetVolumeMountPoint requires a trailing backslash on the mount point, so one is
            // added when missing.
            String mountPath = mountPoint.EndsWith("\\") ? mountPoint : mountPoint + "\\";

            rc = SetVolumeMountPoint(mountPath, m_InstallPathVolGuid);
            // The error code is read straight after the call, before other API calls can change
            // it, and is logged only on failure.
            err = GetLastError();
            if (!rc)
            {
                LogFileMessage("SetVolumeMountPoint failed.  error " + Convert.ToString(err));
            }
            return rc;
        }
        private bool UnmountInstallVolume(String mountPoint)
        {
            // The mount is removed first so the folder is empty when Directory.Delete runs.
            // Directory.Delete throws if the folder is not empty or is missing. The
            // DeleteVolumeMountPoint result is returned, but ExecuteInstall does not check it.
            String mountPath = mountPoint.EndsWith("\\") ? mountPoint : mountPoint + "\\";
            bool rc;
            rc = DeleteVolumeMountPoint(mountPath);
            System.IO.Directory.Delete(mountPoint);
            return rc;
        }
        /// <summary>
        /// Builds the target folders and clears the attributes of any files left from an earlier
        /// install, then copies eight files from the working folder with overwrite enabled. In
        /// skip-copy mode it only logs completion.
        /// </summary>
        private void InstallFiles(String mountPoint)
        {
            LogFileMessage("InstallFiles()");
            if (!m_SkipFileCopy)
            {
                // Create IXVEVO directory if needed
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor");
                // Create SystemDiags directory 
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor\\SystemDiags");
                // clear out readonly attribute in case this is a reinstall
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\CryptRSA.efi"))
                {
                    // Resetting to Normal removes a read-only attribute, which would otherwise
                    // make File.Copy with overwrite fail on this target.
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\CryptRSA.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.efi"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.sig"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.sig", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.s09"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.s09", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\CryptRSA32.efi"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\CryptRSA32.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.efi"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.sig"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.sig", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.s09"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.s09", System.IO.FileAttributes.Normal);
                }
                // File Copies
                try
                {
                    // A missing source or any other copy error jumps to the catch block. Files
                    // copied before the failure stay on the volume.
                    System.IO.File.Copy("c:\\windows\\MellaDor\\SystemDiags.efi", mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.efi", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\SystemDiags.sig", mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.sig", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\SystemDiags.s09", mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags.s09", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\CryptRSA.efi", mountPoint + "\\MellaDor\\SystemDiags\\CryptRSA.efi", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\SystemDiags32.efi", mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.efi", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\SystemDiags32.sig", mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.sig", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\SystemDiags32.s09", mountPoint + "\\MellaDor\\SystemDiags\\SystemDiags32.s09", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\CryptRSA32.efi", mountPoint + "\\MellaDor\\SystemDiags\\CryptRSA32.efi", true);
                }
                catch
                {
                    // Returns before the success line, so the log shows the abort message instead.
                    LogFileMessage("Files to copy not found.  Aborting Installation.");
                    return;
                }
            }

            LogFileMessage("Installation Completed Successfully ");
        }

        /// <summary>
        /// Follows the same pattern as InstallFiles, but with a different target folder and file
        /// set. It also creates the BIOS folder with its Current, New and Previous subfolders,
        /// which receive no files here.
        /// </summary>
        private void InstallFilesHPBU(String mountPoint)
        {
            LogFileMessage("InstallFilesHPBU()");
            if (!m_SkipFileCopy)
            {
                
                // Create directories if needed
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor");
                // Directory.CreateDirectory does nothing for a folder that already exists, so
                // reinstalls reach the attribute reset and copy steps.
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor\\BIOSUpdate");
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor\\BIOS");
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor\\BIOS\\Current");
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor\\BIOS\\New");
                System.IO.Directory.CreateDirectory(mountPoint + "\\MellaDor\\BIOS\\Previous");
                // clear out readonly attribute in case this is a reinstall
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.efi"))
                {
                    // Clears a read-only attribute left by an earlier install so the overwrite
                    // copy below can replace the file.
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.sig"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.sig", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.s09"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.s09", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\CryptRSA.efi"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\CryptRSA.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.efi"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.efi", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.sig"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.sig", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.s09"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.s09", System.IO.FileAttributes.Normal);
                }
                if (System.IO.File.Exists(mountPoint + "\\MellaDor\\BIOSUpdate\\CryptRSA32.efi"))
                {
                    System.IO.File.SetAttributes(mountPoint + "\\MellaDor\\BIOSUpdate\\CryptRSA32.efi", System.IO.FileAttributes.Normal);
                }
           
                // File Copies
                try
                {
                    // The sources are the flat working folder, and the targets all go into the
                    // BIOSUpdate subfolder.
                    System.IO.File.Copy("c:\\windows\\MellaDor\\HpBiosUpdate.efi", mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.efi", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\HpBiosUpdate.sig", mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.sig", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\HpBiosUpdate.s09", mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate.s09", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\CryptRSA.efi", mountPoint + "\\MellaDor\\BIOSUpdate\\CryptRSA.efi", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\HpBiosUpdate32.efi", mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.efi", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\HpBiosUpdate32.sig", mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.sig", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\HpBiosUpdate32.s09", mountPoint + "\\MellaDor\\BIOSUpdate\\HpBiosUpdate32.s09", true);
                    System.IO.File.Copy("c:\\windows\\MellaDor\\CryptRSA32.efi", mountPoint + "\\MellaDor\\BIOSUpdate\\CryptRSA32.efi", true);
                }
                catch
                {
                    // A failed copy ends the method without the completion line. Files copied
                    // before the failure stay on the volume.
                    LogFileMessage("Files to copy not found.  Aborting Installation.");
                    return;
                }
            }

            LogFileMessage("Installation Completed Successfully ");
        }
        /// <summary>
        /// Shows a warning box with the given buttons and returns the user's choice. In silent mode
        /// nothing is shown and Yes is returned, which CreateInstallPartition reads as consent to
        /// shrink; messages with only an OK button are simply dropped.
        /// </summary>
        public DialogResult MessageDisplay(String MessageString, MessageBoxButtons Buttons)
        {
            if (!m_SilentMode)
            {
                return MessageBox.Show(MessageString, "IXVEVO System Diagnostics Installer", Buttons, MessageBoxIcon.Warning);
            }
            return DialogResult.Yes;
        }
     
    }// InstallPath class
} // Namespace Installer
