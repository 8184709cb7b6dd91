/*
 * Builds the system-error message with code 1200 under the core library's module identity,
 * carrying the caller's text as its only parameter and showing an OK dialog.
 */
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    // System error message to echo when an exception has been caught.
    internal class UnhandledExceptionSystemErrorMessage : RawMessage
    {
        internal UnhandledExceptionSystemErrorMessage(
            string messageText)
            : base(Severity.SystemError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1200;
            this.DialogFormat = DialogFormat.OK;

            // The base constructor adds no parameters, so this text becomes parameter 1.
            AddParameter(messageText);
        }
    }
}
