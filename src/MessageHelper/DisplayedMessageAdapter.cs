/*
 * Pairs a displayed message with the dialog result it produced, as a read-only record. Instances
 * come only from the internal Create, which throws ArgumentNullException for a null message.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.SystemDesk.Core.MessageHelper
{
    public class DisplayedMessageAdapter
    {
        private IMessage displayedMessage;
        private DialogResultCode dialogResult;

        /// <summary>
        /// Create.
        /// </summary>
        internal static DisplayedMessageAdapter Create(IMessage message, DialogResultCode dialogResult)
        {
            DoAssert.IfArgumentNull(message, "message");

            return new DisplayedMessageAdapter(message, dialogResult);
        }

        /// <summary>
        /// The constructor is private so every instance passes the null check in Create; the result
        /// value is stored unchecked.
        /// </summary>
        private DisplayedMessageAdapter(IMessage message, DialogResultCode result)
        {
            this.displayedMessage = message;
            this.dialogResult = result;
        }

        /// <summary>
        /// DialogResult.
        /// </summary>
        public DialogResultCode DialogResult
        {
            get
            {
                return dialogResult;
            }
        }

        /// <summary>
        /// DisplayedMessage.
        /// </summary>
        public IMessage DisplayedMessage
        {
            get
            {
                return displayedMessage;
            }
        }
    }
}
