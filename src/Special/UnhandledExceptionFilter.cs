namespace torneTec.SystemDesk.Core.Special
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using torneTec.SystemDesk.Core.Messages;

    /// <summary>
    /// Static helper class for unhandled exceptions.
    /// </summary>
    public static class UnhandledExceptionFilter
    {
        /// <summary>
        /// For handling the exception in unit tests.
        /// </summary>
        private static bool batchMode;

        /// <summary>
        /// True if the exception filter has been activated.
        /// </summary>
        private static bool activated;

        /// <summary>
        /// Gets if the batch mode is activated.
        /// </summary>
        /// <value>True if batch mode is activated otherwise false.</value>
        public static bool BatchMode
        {
            get
            {
                return batchMode;
            }
            set
            {
                batchMode = value;
            }
        }

        /// <summary>
        /// Gets if the unhandled excpetion handler has been activated.
        /// </summary>
        /// <value>True if activated otherwise false.</value>
        public static bool Activated
        {
            get
            {
                return activated;
            }
        }

        /// <summary>
        /// Intialized unhandled exception handing behaviour to 'throw' for application thread.
        /// </summary>
        public static void Init()
        {
            // Makes Windows Forms rethrow UI thread exceptions instead of showing its own dialog.
            // It must be called before any control is created, or it throws
            // InvalidOperationException.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        }

        /// <summary>
        /// Unhandled exception manager method.
        /// </summary>
        public static void ManageException(Exception globalCatchedException)
        {
            // Set first and never reset, so Activated stays true after the first call.
            activated = true;
            string exceptionMessage = "An internal error has occured.";
            // With a null exception, both the log text and the dialog show only this generic line.
            string outputWindowMessage = exceptionMessage;

            // Exception message will be logged en soon...
            try
            {
                // Log message
                if (globalCatchedException != null)
                {
                    StringBuilder stringBuilder = new StringBuilder();

                    // {0} is the separator, {1} the message and {2} the stack trace, with the
                    // separator above and below the message.
                    stringBuilder.AppendFormat("\r\n{0}\r\n{1}\r\n{0}\r\n{2}\r\n", Properties.Resources.SeparationLine, globalCatchedException.Message, globalCatchedException.StackTrace);
                    stringBuilder.Append(GetFullException(globalCatchedException));
                    stringBuilder.AppendFormat("\r\n{0}\nUnhandled exception.\r\n", DateTime.Now.ToString());

                    // The dialog text names the log file, but only when an exception was passed.
                    outputWindowMessage = "Internal Error Occured.\r\n\r\nPlease contact torneTec SystemDesk support.\r\nDetails stored in '" + MessageForwarder.LogFilePath + "'.";
                    stringBuilder.Append(outputWindowMessage);

                    exceptionMessage = stringBuilder.ToString();
                }

                // Both the null and non-null cases are framed by long separator lines and two
                // trailing new lines.
                exceptionMessage = System.Environment.NewLine + Properties.Resources.SeparationLongLine + exceptionMessage + System.Environment.NewLine + Properties.Resources.SeparationLongLine + System.Environment.NewLine + System.Environment.NewLine;
                // Any failure while building or submitting the text is swallowed; the console
                // write below still runs with whatever text was built.
                new UnhandledExceptionSystemErrorMessage(exceptionMessage).Submit();
            }
            catch
            {
                // There is nothign we can do......
            }

            System.Console.WriteLine(exceptionMessage);

            // If it's not the case of active bacht mode, output details about the exception a pop up
            if (BatchMode == false)
            {
                // The modal dialog blocks the calling thread until closed. BatchMode skips it so
                // that unattended runs continue.
                ExceptionOutputWindowSmall exceptionOutputWindow = new ExceptionOutputWindowSmall();
                exceptionOutputWindow.Text = Properties.Resources.OutputWindowCaption;
                exceptionOutputWindow.OutputTextBox.Text = outputWindowMessage;
                exceptionOutputWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Gets full exeption in details as sting.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>Stri4ng witj exception detals.</returns>
        private static string GetFullException(Exception exception)
        {
            string exceptionMessage = null;
            int innerCount = 0;

            GetAllInnerExceptionInMessage(exception, ref exceptionMessage, ref innerCount);
            // Returns an empty string when the exception has no inner exception.
            return exceptionMessage ?? String.Empty;
        }

        /// <summary>
        /// Gets all Inner exceptions and creates the final string with all inner exceptions.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        /// <param name="innerCount">The inner count.</param>
        private static void GetAllInnerExceptionInMessage(Exception exception, ref string exceptionMessage, ref int innerCount)
        {
            // Recursion stops at the innermost exception, so one entry is written per inner
            // exception.
            if (exception.InnerException == null) { return; }
            innerCount++;

            exceptionMessage += Properties.Resources.SeparationLine + System.Environment.NewLine;
            // Entries are numbered from 1, outermost first; concatenation adds the inner
            // exception's full ToString text.
            exceptionMessage += innerCount.ToString() + ". "
                + Properties.Resources.InnerException
                + exception.InnerException + System.Environment.NewLine;

            exceptionMessage += Properties.Resources.SeparationLine + System.Environment.NewLine;
            // This is the stack of the enclosing exception, not the inner one. For A wrapping B
            // wrapping C, entry 1 holds B with A's stack and entry 2 holds C with B's stack.
            exceptionMessage += (exception.StackTrace ?? "\t" + Properties.Resources.NoStackTrace) + System.Environment.NewLine + System.Environment.NewLine;

            GetAllInnerExceptionInMessage(exception.InnerException, ref exceptionMessage, ref innerCount);
        }
    }
}
