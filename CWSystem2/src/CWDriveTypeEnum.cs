using System.Management;          // use this for WMI technology 

namespace CWSystem2 
{
  /// <summary>
  /// Used to enumerate a drive's type.
  /// </summary>
  public enum CWDriveTypeEnum 
  {
    Error = 0,
    NotFound = 1,
    Removable = 2,
    Fixed = 3,
    Remote = 4,
    CDROM = 5,
    RAMDisk = 6
  }
}
