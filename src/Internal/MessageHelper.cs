/*
 * Wraps a message in a SubmittedMessageAdapter obtained from MessageForwarder. Text, identifier,
 * child count, severity checks and throw helpers are each delegated to that adapter. Enumeration
 * returns the adapter's messages restricted by SeverityFilter; the filter in effect when
 * GetEnumerator is called decides what is returned.
 */
using System.Collections;
using System.Collections.Generic;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.Common.MessageHandler;
namespace torneTec.SystemDesk.Core.Internal
{
    public class MessageHelper : IMessageHelper, IEnumerable
    {
        private SubmittedMessageAdapter message;

        public MessageHelper(IMessage message)
        {
            // The adapter is obtained once here, and every member below reads through it.
            this.message = MessageForwarder.ToAdapter(message);
        }

        public IMessage Message
        {
            get
            {
                return this.message.SubmittedMessage;
            }
        }

        public IMessageHelper Parent
        {
            get
            {
                SubmittedMessageAdapter messageParent = this.message.Parent;
                if (messageParent != null)
                {
                    return new MessageHelper(messageParent.SubmittedMessage);
                }                    
                // With no parent, a helper around null is returned, so Parent itself never returns
                // null.
                return new MessageHelper(null);
            }
        }

        public string MessageIdentifier
        {
            get
            {
                return this.message.MessageIdentifier;
            }
        }
        
        public string MessageText
        {
            get
            {
                return this.message.MessageText;
            }
        }
        
        public int NumberOfChildren
        {
            get
            {
                return this.message.NumberOfChildren;
            }
        }

        public bool AnyWarning
        {
            get 
            {
                return this.message.AnyWarning; 
            }
        }

        public bool AnyError
        {
            get 
            {
                return this.message.AnyError; 
            }
        }

        public void ThrowIfWarning()
        {
            this.message.ThrowIfWarning();
        }

        public void ThrowIfWarning(string text)
        {
            this.message.ThrowIfWarning(text);
        }

        public void ThrowIfError()
        {
            this.message.ThrowIfError();
        }

        public void ThrowIfError(string text) 
        {
            this.message.ThrowIfError(text);
        }
         
        /// <summary>
        /// Until it is set, this holds the default value of Severity.
        /// </summary>
        private Severity severityFilter;
        public Severity SeverityFilter 
        { 
            get 
            {
                return this.severityFilter;
            }
            set 
            {
                this.severityFilter = value;
            }
        }
        
        public IEnumerator GetEnumerator()
        {
            // Uses the SeverityFilter value at the moment enumeration is requested.
            return this.message.GetMessages(this.SeverityFilter).GetEnumerator();
        }

        /// <summary>
        /// Works on any message passed in, independent of the wrapped one, by converting it through
        /// MessageForwarder.
        /// </summary>
        public string GetMessageIdentifier(IMessage message)
        {
            return MessageForwarder.ToAdapter(message).MessageIdentifier;
        }
    }
}
