using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// "Standard" information message to be used by 3rd-party modules.
    /// </summary>
    public class InfoMessage : RawMessage
    {
        /// <summary>
        /// Info message without parameters.
        /// </summary>
        public InfoMessage()
            : base(Severity.Info)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1020;
            this.DialogFormat = DialogFormat.OK;
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">The message text (parameter 1)</param>
        public InfoMessage(string messageText)
            : base(Severity.Info)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1020;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">The link info.</param>
        public InfoMessage(string messageText, string linkInfo)
            : base(Severity.Info)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1020;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText, linkInfo);
        }

        /// <summary>
        /// Constructor for message initializations with text and DialogFormat, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        public InfoMessage(DialogFormat dialogFormat, string messageText)
            : base(Severity.Info)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1020;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text and DialogFormat, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">Link Info string.</param>
        public InfoMessage(DialogFormat dialogFormat, string messageText, string linkInfo)
            : base(Severity.Info)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1020;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText, linkInfo);
        }
    }
}
