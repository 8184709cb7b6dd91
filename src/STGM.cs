using System;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Access mode flags of COM structured storage. Numeric values are fixed by COM.
    /// </summary>
    [Flags]
    public enum STGM
    {
        STGM_READ = 0x0,
        STGM_WRITE = 0x1,
        STGM_READWRITE = 0x2,
        STGM_SHARE_EXCLUSIVE = 0x10,
        STGM_SHARE_DENY_WRITE = 0x20,
        STGM_SHARE_DENY_READ = 0x30,
        STGM_SHARE_DENY_NONE = 0x40,
        STGM_CREATE = 0x1000,
        STGM_TRANSACTED = 0x10000,
        STGM_CONVERT = 0x20000,
        STGM_PRIORITY = 0x40000,
        STGM_DELETEONRELEASE = 0x4000000,
    }
}
