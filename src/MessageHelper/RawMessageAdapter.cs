namespace torneTec.SystemDesk.Core.MessageHelper
{
    /// <summary>
    /// Class which is able to adapt a <see cref="RawMessage"/> to a high level message.
    /// </summary>
    public class RawMessageAdapter
    {
        private RawMessage          rawMessage;

        /// <summary>
        /// Null means the message is forwarded without a parent message.
        /// </summary>
        private torneTec.Common.MessageHandler.IMessage parent = null;


        /// <summary>
        /// Creates a Adapter for the passed message. Si the message is null a ArgumentNullException will be thrown.
        /// </summary>
        /// <param name="message">The message which is adapted.</param>
        /// <returns>Returns a Adapter for the massage.</returns>
        internal static RawMessageAdapter Create(RawMessage message)
        {
            // A null message is rejected here, so Submit never forwards a null raw message.
            DoAssert.IfArgumentNull(message, "message");

            return new RawMessageAdapter(message);
        }

        /// <summary>
        /// Constructors which is used internaly for creation of the adapter.
        /// </summary>
        /// <param name="message">The raw message ehich should be adapted.</param>
        private RawMessageAdapter(RawMessage message)
        {
            this.rawMessage = message;
        }

        /// <summary>
        /// Sets the parent message for the raw message.
        /// </summary>     
        /// <param name="parentMessage">The parent message.</param>
        /// <returns>Returns a adapter for the message with the new set parent message.</returns>
        public RawMessageAdapter SetParent(SubmittedMessageAdapter parentMessage)
        {
            if (parentMessage != null)
            {
                // Only the wrapped submitted message is kept, not the adapter.
                parent = parentMessage.SubmittedMessage;
            }
            else
            {
                // Passing null clears a parent that was set earlier.
                parent = null;
            }
            

            // Returning this allows chaining, for example Create(msg).SetParent(p).Submit().
            return this;
        }

        /// <summary>
        /// Submits the message and forwards it to the current message recivers.
        /// </summary>
        /// <returns>Returns the submitted message..</returns>
        public SubmittedMessageAdapter Submit()
        {
            // The parent is read at this point, so SetParent must be called before Submit.
            return MessageForwarder.ToAdapter(MessageForwarder.ForwardMessage(rawMessage, parent));
        }
    }
}
