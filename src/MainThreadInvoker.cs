/*
 * Runs delegates on the thread that called Init, using a hidden WinForms control as the
 * marshalling target. Init decides whether marshalling applies at all, and only processes whose
 * AppDomain name starts with "SystemDesk" use it. In any other process, and before Init has run,
 * every call executes the delegate directly on the caller's thread.
 */
using System;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Provides methods to invoke/beginInvoke a method on the main thread.
    /// </summary>
    public static class MainThreadInvoker
    {
        /// <summary>
        /// Created once on the thread that calls Init, so Init must run on the main UI thread. Its
        /// handle is what Invoke and BeginInvoke marshal to.
        /// </summary>
        private static Control mainThreadControl = null;
        /// <summary>
        /// Stays false until Init runs; while false, no call touches mainThreadControl.
        /// </summary>
        private static bool isSystemDesk = false;

        public static void Init()
        {
            isSystemDesk = true;
            // Example: a domain named "SystemDesk.exe" keeps true, while a test-runner domain
            // turns it false. A null name also keeps true.
            if (AppDomain.CurrentDomain.FriendlyName != null &&
                !AppDomain.CurrentDomain.FriendlyName.StartsWith("SystemDesk"))
            {
                isSystemDesk = false;
            }
            if (mainThreadControl == null)
            {
                mainThreadControl = new Control();
                // Creates the window handle, which binds the control to this thread, before hiding
                // it.
                mainThreadControl.CreateControl();
                mainThreadControl.Visible = false;
            }
        }

        public static void Invoke(Delegate method)
        {
            if (isSystemDesk)
            {
                // From a worker thread the call blocks until the main thread has run the delegate;
                // on the main thread it runs directly.
                if (mainThreadControl.InvokeRequired)
                {
                    mainThreadControl.Invoke(method);
                }
                else
                {
                    method.DynamicInvoke(null);
                }
            }
            else
            {
                method.DynamicInvoke(null);
            }
        }

        public static void BeginInvoke(Delegate method)
        {
            if (isSystemDesk)
            {
                // Asynchronous only when marshalled from another thread; on the main thread, or
                // outside SystemDesk, the delegate runs synchronously before returning.
                if (mainThreadControl.InvokeRequired)
                {
                    mainThreadControl.BeginInvoke(method);
                }
                else
                {
                    method.DynamicInvoke(null);
                }
            }
            else
            {
                method.DynamicInvoke(null);
            }
        }

        /// <summary>
        /// Same routing as Invoke, with args passed to the delegate.
        /// </summary>
        public static void Invoke(Delegate method, params object[] args)
        {
            if (isSystemDesk)
            {
                if (mainThreadControl.InvokeRequired)
                {
                    mainThreadControl.Invoke(method, args);
                }
                else
                {
                    method.DynamicInvoke(args);
                }
            }
            else
            {
                method.DynamicInvoke(args);
            }
        }
    }
}
