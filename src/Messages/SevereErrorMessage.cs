using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// "Standard" severe error message to be used by 3rd-party modules.
    /// </summary>
    public class SevereErrorMessage : RawMessage
    {
        /// <summary>
        /// Severe error with code 1060 and no parameters.
        /// </summary>
        public SevereErrorMessage()
            : base(Severity.SevereError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1060;
            this.DialogFormat = DialogFormat.OK;
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">The message text (parameter 1)</param>
        public SevereErrorMessage(string messageText)
            : base(Severity.SevereError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1060;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">The link info.</param>
        public SevereErrorMessage(string messageText, string linkInfo)
            : base(Severity.SevereError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1060;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText, linkInfo);
        }

        /// <summary>
        /// Constructor for message initializations with text and DialogFormat, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        public SevereErrorMessage(DialogFormat dialogFormat, string messageText)
            : base(Severity.SevereError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1060;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text, DialogFormat and LinkInfo, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">Link Info string.</param>
        public SevereErrorMessage(DialogFormat dialogFormat, string messageText,string linkInfo)
            : base(Severity.SevereError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1060;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText, linkInfo);
        }
    }
}
