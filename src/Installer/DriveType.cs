/// <summary>
/// Classifies a drive's kind as an unsigned code from 0 to 6.
/// </summary>
public enum DriveType : uint
{
    Unknown = 0,
    Error = 1,
    Removable = 2,
    Fixed = 3,
    Remote = 4,
    CDROM = 5,
    RAMDisk = 6
}
