/*
 * Builds the severe-error message for an application data directory that could not be created,
 * stamped with the core library's module identity, message code 1120 and an OK dialog.
 */
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    // Error message to echo when application data directory could not be 
    // created
    internal class ApplicationDataDirectorySevereErrorMessage : RawMessage
    {
        internal ApplicationDataDirectorySevereErrorMessage(
            string applicationData)
            : base(Severity.SevereError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1120;
            this.DialogFormat = DialogFormat.OK;

            // feed link info parameter
            string linkInfo = MessageForwarder.EncodeParameterLinkInfo(
                LinkType.URL,
                applicationData);

            // The directory path serves twice: as the single text parameter and, encoded as a URL
            // link, as that parameter's link info.
            AddParameter(applicationData, linkInfo);
        }
    }
}
