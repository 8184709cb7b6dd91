/*
 * Declares COM's IErrorInfo for interop: the Guid and IUnknown attributes bind it to the native
 * interface, whose vtable order the methods must keep. PreserveSig returns each HRESULT as an int
 * instead of throwing, with results in out parameters and strings marshalled as BSTRs.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// The COM error information interface, as returned by GetErrorInfo.
    /// </summary>
    [ComImport]
    [Guid("1CF2B120-547D-101B-8E65-08002B2BD119")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorInfo
    {
        [PreserveSig]
        int GetGUID(out Guid pGuid);

        [PreserveSig]
        int GetSource([MarshalAs(UnmanagedType.BStr)] out string pBstrSource);

        [PreserveSig]
        int GetDescription([MarshalAs(UnmanagedType.BStr)] out string pBstrDescription);

        [PreserveSig]
        int GetHelpFile([MarshalAs(UnmanagedType.BStr)] out string pBstrHelpFile);

        [PreserveSig]
        int GetHelpContext(out uint pdwHelpContext);
    }
}
