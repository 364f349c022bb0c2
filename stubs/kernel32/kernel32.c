/* Stand-in for Windows' kernel32 volume functions, used off Windows only (Installer.exe.config
   maps kernel32.dll to this library): the imports of Installer.cs that run on Vista and later.
   The machine is the working folder; a volume is a folder Win32_Volume/<instance> with one file
   per property (DeviceID, Label, DriveLetter, DriveType, FileSystem), and the stand-in records a
   volume mounted on a folder in its file MountPoint. */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAX_SEARCHES 16
#define ERROR_FILE_NOT_FOUND 2

static unsigned int LastError;
static int VolumeSearchNext[MAX_SEARCHES];

static int IsVolume(const struct dirent *Entry)
{
    return Entry->d_name[0] != '.';
}

/* The volumes' instance folders in name order; the caller frees the list. */
static int ListVolumes(struct dirent ***Volumes)
{
    int Count = scandir("Win32_Volume", Volumes, IsVolume, alphasort);
    return Count < 0 ? 0 : Count;
}

static void FreeVolumes(struct dirent **Volumes, int Count)
{
    while (Count > 0)
    {
        free(Volumes[--Count]);
    }
    free(Volumes);
}

static void PropertyPath(char *Path, size_t Size, const char *Volume, const char *Name)
{
    snprintf(Path, Size, "Win32_Volume/%s/%s", Volume, Name);
}

static int ReadProperty(const char *Volume, const char *Name, char *Value, size_t Size)
{
    char Path[512];
    PropertyPath(Path, sizeof(Path), Volume, Name);
    FILE *File = fopen(Path, "r");
    if (File == NULL)
    {
        return 0;
    }
    size_t Length = fread(Value, 1, Size - 1, File);
    fclose(File);
    while (Length > 0 && (Value[Length - 1] == '\n' || Value[Length - 1] == '\r'))
    {
        Length--;
    }
    Value[Length] = '\0';
    return 1;
}

static int WriteProperty(const char *Volume, const char *Name, const char *Value)
{
    char Path[512];
    PropertyPath(Path, sizeof(Path), Volume, Name);
    FILE *File = fopen(Path, "w");
    if (File == NULL)
    {
        return 0;
    }
    fputs(Value, File);
    fclose(File);
    return 1;
}

static void RemoveProperty(const char *Volume, const char *Name)
{
    char Path[512];
    PropertyPath(Path, sizeof(Path), Volume, Name);
    unlink(Path);
}

/* Finds the volume whose property Name holds Value (Suffix appended); its instance name goes to Volume. */
static int FindVolumeBy(const char *Name, const char *Suffix, const char *Value, char *Volume, size_t Size)
{
    struct dirent **Volumes;
    int Count = ListVolumes(&Volumes);
    int Found = 0;
    for (int i = 0; i < Count && !Found; i++)
    {
        char Property[512];
        if (ReadProperty(Volumes[i]->d_name, Name, Property, sizeof(Property) - strlen(Suffix)))
        {
            strcat(Property, Suffix);
            if (strcmp(Property, Value) == 0)
            {
                snprintf(Volume, Size, "%s", Volumes[i]->d_name);
                Found = 1;
            }
        }
    }
    FreeVolumes(Volumes, Count);
    return Found;
}

static int FindVolumeDeviceId(int Index, char *VolumeName, uint32_t BufferLength)
{
    struct dirent **Volumes;
    int Count = ListVolumes(&Volumes);
    int Found = Index < Count && ReadProperty(Volumes[Index]->d_name, "DeviceID", VolumeName, BufferLength);
    FreeVolumes(Volumes, Count);
    return Found;
}

intptr_t FindFirstVolume(char *VolumeName, uint32_t BufferLength)
{
    for (int Handle = 1; Handle < MAX_SEARCHES; Handle++)
    {
        if (VolumeSearchNext[Handle] == 0)
        {
            if (!FindVolumeDeviceId(0, VolumeName, BufferLength))
            {
                LastError = ERROR_FILE_NOT_FOUND;
                return -1;
            }
            VolumeSearchNext[Handle] = 1;
            return Handle;
        }
    }
    return -1;
}

int FindNextVolume(intptr_t Handle, char *VolumeName, uint32_t BufferLength)
{
    if (Handle < 1 || Handle >= MAX_SEARCHES || VolumeSearchNext[Handle] == 0 ||
        !FindVolumeDeviceId(VolumeSearchNext[Handle], VolumeName, BufferLength))
    {
        return 0;
    }
    VolumeSearchNext[Handle]++;
    return 1;
}

int FindVolumeClose(intptr_t Handle)
{
    if (Handle < 1 || Handle >= MAX_SEARCHES)
    {
        return 0;
    }
    VolumeSearchNext[Handle] = 0;
    return 1;
}

int GetVolumeInformation(const char *RootPathName, char *VolumeNameBuffer, int VolumeNameSize,
                         void *VolumeSerialNumber, void *MaximumComponentLength, void *FileSystemFlags,
                         char *FileSystemNameBuffer, int FileSystemNameSize)
{
    char Volume[256];
    if (!FindVolumeBy("DeviceID", "", RootPathName, Volume, sizeof(Volume)))
    {
        LastError = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    if (!ReadProperty(Volume, "Label", VolumeNameBuffer, VolumeNameSize))
    {
        VolumeNameBuffer[0] = '\0';
    }
    if (!ReadProperty(Volume, "FileSystem", FileSystemNameBuffer, FileSystemNameSize))
    {
        FileSystemNameBuffer[0] = '\0';
    }
    return 1;
}

unsigned int GetDriveType(const char *RootPathName)
{
    char Volume[256];
    char DriveType[16];
    if (!FindVolumeBy("DeviceID", "", RootPathName, Volume, sizeof(Volume)) ||
        !ReadProperty(Volume, "DriveType", DriveType, sizeof(DriveType)))
    {
        return 1; /* no such root */
    }
    return (unsigned int)atoi(DriveType);
}

int SetVolumeLabel(const char *RootPathName, const char *VolumeName)
{
    char Volume[256];
    if (!FindVolumeBy("DeviceID", "", RootPathName, Volume, sizeof(Volume)))
    {
        LastError = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    return WriteProperty(Volume, "Label", VolumeName);
}

/* A drive root such as E:\ gives the volume that drive letter; any other folder is recorded as its mount point. */
int SetVolumeMountPoint(const char *VolumeMountPoint, const char *VolumeName)
{
    char Volume[256];
    if (!FindVolumeBy("DeviceID", "", VolumeName, Volume, sizeof(Volume)))
    {
        LastError = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    LastError = 0;
    if (strlen(VolumeMountPoint) == 3 && VolumeMountPoint[1] == ':' && VolumeMountPoint[2] == '\\')
    {
        char DriveLetter[3] = { VolumeMountPoint[0], ':', '\0' };
        return WriteProperty(Volume, "DriveLetter", DriveLetter);
    }
    return WriteProperty(Volume, "MountPoint", VolumeMountPoint);
}

int DeleteVolumeMountPoint(const char *VolumeMountPoint)
{
    char Volume[256];
    if (FindVolumeBy("DriveLetter", "\\", VolumeMountPoint, Volume, sizeof(Volume)))
    {
        RemoveProperty(Volume, "DriveLetter");
        return 1;
    }
    if (FindVolumeBy("MountPoint", "", VolumeMountPoint, Volume, sizeof(Volume)))
    {
        RemoveProperty(Volume, "MountPoint");
        return 1;
    }
    LastError = ERROR_FILE_NOT_FOUND;
    return 0;
}

int GetLogicalDrives(void)
{
    struct dirent **Volumes;
    int Count = ListVolumes(&Volumes);
    int DriveMask = 0;
    for (int i = 0; i < Count; i++)
    {
        char DriveLetter[16];
        if (ReadProperty(Volumes[i]->d_name, "DriveLetter", DriveLetter, sizeof(DriveLetter)) &&
            DriveLetter[0] >= 'A' && DriveLetter[0] <= 'Z')
        {
            DriveMask |= 1 << (DriveLetter[0] - 'A');
        }
    }
    FreeVolumes(Volumes, Count);
    return DriveMask;
}

unsigned int GetLastError(void)
{
    return LastError;
}
