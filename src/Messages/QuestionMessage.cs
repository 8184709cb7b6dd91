using System.Linq;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// Question message to ask decision from operator.
    /// </summary>
    public class QuestionMessage : RawMessage
    {
        /// <summary>
        /// Question message without parameters, shown with the OK format.
        /// </summary>
        public QuestionMessage()
            : base(Severity.Question)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1030;
            this.DialogFormat = DialogFormat.OK;
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">The message text (parameter 1)</param>
        public QuestionMessage(string messageText)
            : base(Severity.Question)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1030;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText);
        }

        /// <summary>
        /// Constructor for message initializations with text, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="messageText">Message text (parameter 1)</param>
        /// <param name="linkInfo">The link info.</param>
        public QuestionMessage(string messageText, string linkInfo)
            : base(Severity.Question)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1030;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(messageText, linkInfo);
        }

        /// <summary>
        /// Constructor for message initializations with text and DialogFormat, displayed as message parameter.
        /// This text overwrites the internal message text placeholder.
        /// </summary>
        /// <param name="dialogFormat">Dialog format (buttons) of the message dialog.</param>
        /// <param name="messageText">Message text (parameter 1)</param>
        public QuestionMessage(DialogFormat dialogFormat, string messageText)
            : base(Severity.Question)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1030;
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
        public QuestionMessage(DialogFormat dialogFormat, string messageText, string linkInfo)
            : base(Severity.Question)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1030;
            this.DialogFormat = dialogFormat;

            AddParameter(messageText, linkInfo);
        }
    }
}
