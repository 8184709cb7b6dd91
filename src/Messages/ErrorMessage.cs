using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// "Standard" error message to be used by 3rd-party modules.
    /// </summary>
    public class ErrorMessage : RawMessage
    {
        /// <summary>
        /// Code 1050 with no parameters. Any placeholder in the resource text has no value to fill
        /// it.
        /// </summary>
        public ErrorMessage()
            : base(Severity.Error)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1050;
            this.DialogFormat = DialogFormat.OK;
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text with placeholder.
        /// </summary>
        /// <param name="messageText">The message text (parameter 1)</param>
        public ErrorMessage(string messageText)
            : base(Severity.Error)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1050;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">Link Info string.</param>
        public ErrorMessage(string messageText, string linkInfo)
            : base(Severity.Error)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1050;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText, linkInfo);
        }

        /// <summary>
        /// Constructor with overwriting message text and DialogFormat parameter 
        /// for message initializations with text and buttons for dialog , displayed as message parameter
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        public ErrorMessage(DialogFormat dialogFormat,string messageText)
            : base(Severity.Error)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1050;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor with overwriting message text and DialogFormat parameter 
        /// for message initializations with text and buttons for dialog , displayed as message parameter
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">Link Info string.</param>
        public ErrorMessage(DialogFormat dialogFormat, string messageText,string linkInfo)
            : base(Severity.Error)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1050;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText, linkInfo);
        }
    }
}
