using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// "Standard" system error message to be used by 3rd-party modules.
    /// </summary>
    public class SystemErrorMessage : RawMessage
    {
        /// <summary>
        /// System error with code 1070 and no parameters.
        /// </summary>
        public SystemErrorMessage()
            : base(Severity.SystemError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1070;
            this.DialogFormat = DialogFormat.OK;
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">The message text (parameter 1)</param>
        public SystemErrorMessage(string messageText)
            : base(Severity.SystemError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1070;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">The link info.</param>
        public SystemErrorMessage(string messageText, string linkInfo)
            : base(Severity.SystemError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1070;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText, linkInfo);
        }

        /// <summary>
        /// Constructor for message initializations with text and DialogFormat, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        public SystemErrorMessage(DialogFormat dialogFormat, string messageText)
            : base(Severity.SystemError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1070;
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
        public SystemErrorMessage(DialogFormat dialogFormat, string messageText, string linkInfo)
            : base(Severity.SystemError)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1070;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText, linkInfo);
        }
    }
}
