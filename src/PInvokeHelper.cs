namespace torneTec.SystemDesk.Core
{
    using System;

    /// <summary>
    /// Class for external COM functions.
    /// </summary>
    [CLSCompliant(false)]
    public static class PInvokeHelper
    {
        #region External Functions

        /// <summary>The RegisterTypeLib external function.
        /// <a href="http://msdn.microsoft.com/de-de/library/windows/desktop/ms221436(v=vs.120).aspx">Find out more...</a></summary>
        /// <param name="ITypLib">Active connection to a variant type library.</param>
        /// <param name="libPath">File path to a variant type library.</param>
        /// <param name="helpDir">File path to a variant type library's help directory.</param>
        [System.Runtime.InteropServices.DllImport("oleaut32.dll", PreserveSig = false)]
        private static extern void RegisterTypeLib(System.Runtime.InteropServices.ComTypes.ITypeLib ITypLib, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string libPath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpDir);

        /// <summary>
        /// The UnRegisterTypeLib external function.
        /// </summary>
        /// <param name="libID">LIBID</param>
        /// <param name="wVerMajor">MAJOR VERSIONSNR</param>
        /// <param name="wVerMinor">MINOR VERSIONSNR</param>
        /// <param name="LCID">LCID</param>
        /// <param name="syskind">SYSKIND</param>
        [System.Runtime.InteropServices.DllImport("oleaut32.dll", PreserveSig = false)]
        private static extern void UnRegisterTypeLib(ref Guid libID, Int16 wVerMajor, Int16 wVerMinor, int LCID,
                                                     System.Runtime.InteropServices.ComTypes.SYSKIND syskind);

        /// <summary>
        /// The LoadTypeLib external function. 
        /// </summary>
        /// <param name="fileName">FILENAME</param>
        /// <param name="typeLib">TYPELIB INFORMATION</param>
        [System.Runtime.InteropServices.DllImport("oleaut32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
        private static extern int LoadTypeLib(string fileName, out System.Runtime.InteropServices.ComTypes.ITypeLib typeLib);
        /// <summary>
        /// The GetErrorInfo external function.
        /// </summary>
        /// <param name="dwReserved">DWRESERVED</param>
        /// <param name="ppIErrorInfo">IERROR INFORMATION</param>
        [System.Runtime.InteropServices.DllImport("oleaut32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern int GetErrorInfo(int dwReserved, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IErrorInfo ppIErrorInfo);


        /// <summary>
        /// The CoRegisterClassObject external function.
        /// See: http://msdn.microsoft.com/de-de/library/windows/desktop/ms684175(v=vs.85).aspx for documentation.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern int CoRegisterClassObject([System.Runtime.InteropServices.In] ref Guid rclsid, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pUnk, uint dwClsContext, uint flags, out uint lpdwRegister);

        /// <summary>
        /// Resume class objects external function.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern int CoResumeClassObjects();

        /// <summary>
        /// Revoke class object external function.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern int CoRevokeClassObject(uint dwRegister);

        /// <summary>
        /// Create storage functions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll", PreserveSig = false)]
        private static extern void StgCreateStorageEx([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwcsName, STGM grfMode, STGFMT stgfmt,
                     uint grfAttrs, IntPtr pStgOptions, IntPtr reserved2, ref Guid riid,
                     [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object ppObjectOpen);

        /// <summary>
        /// Open storage functions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll", PreserveSig = false)]
        private static extern void StgOpenStorageEx([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwcsName, STGM dwMode, STGFMT stgfmt,
                     uint grfAttrs, IntPtr pStgOptions, IntPtr reserved2, ref Guid riid,
                     [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object ppObjectOpen);
        /// <summary>
        /// Set foreground window method.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern int SetForegroundWindowEx(IntPtr hwnd);

        /// <summary>
        /// Is Iconic method.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern int IsIconicEx(IntPtr hwnd);

        /// <summary>
        /// Open Icon methods.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "OpenIcon")]
        private static extern int OpenIconEx(IntPtr hwnd);

        /// <summary>
        /// Get the window long methods 32-bit and 64-bit.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLongPtr32(IntPtr hwnd, int index);

        /// <summary>
        /// This entry point exists only in 64-bit user32; call it only through GetWindowLongPtr.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hwnd, int index);

        /// <summary>
        /// Set the window long method.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLongEx(IntPtr hwnd, int index, int newLong);
        #endregion

        /// <summary>
        /// Registers the type library.
        /// </summary>
        /// <param name="ITypLib">The ITypLib.</param>
        /// <param name="libPath">The lib path.</param>
        /// <param name="helpDir">The help dir.</param>
        public static void RegisterTypeLibrary(System.Runtime.InteropServices.ComTypes.ITypeLib ITypLib, string libPath, string helpDir)
        {
            // Throws on a failing HRESULT because of PreserveSig = false, so callers get an
            // exception instead of a status code.
            RegisterTypeLib(ITypLib, libPath, helpDir);
        }

        /// <summary>
        /// Uns the register type library.
        /// </summary>
        /// <param name="libID">The lib ID.</param>
        /// <param name="wVerMajor">The w ver major.</param>
        /// <param name="wVerMinor">The w ver minor.</param>
        /// <param name="LCID">The LCID.</param>
        /// <param name="syskind">The syskind.</param>
        public static void UnRegisterTypeLibrary(ref Guid libID, Int16 wVerMajor, Int16 wVerMinor, int LCID,
                                                 System.Runtime.InteropServices.ComTypes.SYSKIND syskind)
        {
            // Throws on a failing HRESULT; the version, LCID and SYSKIND must match the registered
            // library for the entry to be found.
            UnRegisterTypeLib(ref libID, wVerMajor, wVerMinor, LCID, syskind);
        }

        /// <summary>
        /// Loads the type library.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="typeLib">The type lib.</param>
        public static int LoadTypeLibrary(string fileName, out System.Runtime.InteropServices.ComTypes.ITypeLib typeLib)
        {
            // Returns the raw HRESULT and does not throw; on failure typeLib is not usable, so
            // callers must check for a negative value first.
            return LoadTypeLib(fileName, out typeLib);
        }

        /// <summary>
        /// Gets the error info.
        /// </summary>
        /// <param name="ppIErrorInfo">The p I error info.</param>
        public static int GetErrorInfo(out IErrorInfo ppIErrorInfo)
        {
            // The reserved argument of GetErrorInfo must be zero. A return of S_FALSE means no
            // error object was set for this thread.
            return GetErrorInfo(0, out ppIErrorInfo);
        }

        /// <summary>
        /// Registers the class object.
        /// </summary>
        /// <param name="rclsid">The RCLSID.</param>
        /// <param name="pUnk">The p unk.</param>
        /// <param name="dwClsContext">The dw cls context.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="lpdwRegister">The lpdw register.</param>
        public static int RegisterClassObject(ref Guid rclsid, object pUnk,
            uint dwClsContext, uint flags, out uint lpdwRegister)
        {
            // Returns the HRESULT. The cookie in lpdwRegister is the only handle for
            // RevokeClassObject, so callers must keep it.
            return CoRegisterClassObject(ref rclsid, pUnk, dwClsContext, flags, out lpdwRegister);
        }

        /// <summary>
        /// Resumes the class objects.
        /// </summary>
        public static int ResumeClassObjects()
        {
            // Only needed when class objects were registered with the suspended flag; until then
            // COM does not hand them out to clients.
            return CoResumeClassObjects();
        }

        /// <summary>
        /// Revokes the class object.
        /// </summary>
        /// <param name="dwRegister">The dw register.</param>
        public static int RevokeClassObject(uint dwRegister)
        {
            // dwRegister must be a cookie returned by RegisterClassObject; each cookie is revoked
            // once.
            return CoRevokeClassObject(dwRegister);
        }

        /// <summary>
        /// Stgs the create storage.
        /// </summary>
        /// <param name="pwcsName">Name of the PWCS.</param>
        /// <param name="grfMode">The grf mode.</param>
        /// <param name="stgfmt">The stgfmt.</param>
        /// <param name="riid">The riid.</param>
        /// <param name="ppObjectOpen">The p object open.</param>
        public static void StgCreateStorageEx(string pwcsName, STGM grfMode, STGFMT stgfmt,
                     ref Guid riid, out object ppObjectOpen)
        {
            // Attributes are zero and the options and reserved pointers are null. Any failing
            // HRESULT is thrown as an exception.
            StgCreateStorageEx(pwcsName, grfMode, stgfmt, 0, IntPtr.Zero, IntPtr.Zero, ref riid, out ppObjectOpen);
        }

        /// <summary>
        /// Stgs the open storage.
        /// </summary>
        /// <param name="pwcsName">Name of the PWCS.</param>
        /// <param name="grfMode">The grf mode.</param>
        /// <param name="stgfmt">The stgfmt.</param>
        /// <param name="riid">The riid.</param>
        /// <param name="ppObjectOpen">The p object open.</param>
        public static void StgOpenStorageEx(string pwcsName, STGM grfMode, STGFMT stgfmt,
             ref Guid riid, out object ppObjectOpen)
        {
            // Same fixed arguments as StgCreateStorageEx; the file must already exist in the given
            // format or the call throws.
            StgOpenStorageEx(pwcsName, grfMode, stgfmt, 0, IntPtr.Zero, IntPtr.Zero, ref riid, out ppObjectOpen);
        }

        /// <summary>
        /// Gets the window long value for the window with the specific HWND.
        /// </summary>
        /// <param name="hwnd">The window handle.</param>
        /// <param name="index">The index.</param>
        public static IntPtr GetWindowLongPtr(IntPtr hwnd, int index)
        {
            // An 8-byte IntPtr means a 64-bit process. A 32-bit user32 exports no
            // GetWindowLongPtr, so the 32-bit path calls GetWindowLong.
            if (IntPtr.Size == 8)
            {
                return GetWindowLongPtr64(hwnd, index);
            }
            else
            {
                return GetWindowLongPtr32(hwnd, index);
            }
        }

        /// <summary>
        /// Sets the window long.
        /// </summary>
        /// <param name="hwnd">The hwnd.</param>
        /// <param name="index">The index.</param>
        /// <param name="newLong">The new long.</param>
        public static int SetWindowLong(IntPtr hwnd, int index, int newLong)
        {
            // newLong and the returned previous value are 32-bit in every process size.
            return SetWindowLongEx(hwnd, index, newLong);
        }

        /// <summary>
        /// Sets the foreground window.
        /// </summary>
        /// <param name="hwnd">The window handle.</param>
        public static int SetForegroundWindow(IntPtr hwnd)
        {
            // Returns nonzero on success; Windows may refuse to bring the window to the front, and
            // the method reports this by returning zero.
            return SetForegroundWindowEx(hwnd);
        }

        /// <summary>
        /// Is the given window objects iconic.
        /// </summary>
        /// <param name="hwnd">The hwnd.</param>
        public static int IsIconic(IntPtr hwnd)
        {
            // Returns nonzero if the window is minimized.
            return IsIconicEx(hwnd);
        }

        /// <summary>
        /// Opens the icon to the screen.
        /// </summary>
        /// <param name="hwnd">The hwnd.</param>
        public static int OpenIcon(IntPtr hwnd)
        {
            // Restores a minimized window and returns nonzero on success. This is often used after
            // IsIconic and before SetForegroundWindow.
            return OpenIconEx(hwnd);
        }
    }
}
