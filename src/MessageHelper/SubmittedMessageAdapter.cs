using System.Collections.Generic;
using System.Linq;
using torneTec.Common.MessageHandler;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Exceptions;
using System.Globalization;
using torneTec.SystemDesk.Core.Properties;

namespace torneTec.SystemDesk.Core.MessageHelper
{
    /// <summary>
    /// Wraps the communication with the module's <see cref="MessageForwarder"/>
    /// instance.
    /// Represents a single item in the message hierarchy.
    /// </summary>
    public class SubmittedMessageAdapter
    {
		#region setup

		private readonly IMessage submittedMessage;
		private bool topMost;
		private bool showDetails;
		#endregion

        /// <summary>
        /// Creates a new <see cref="SubmittedMessageAdapter"/> object containing an implementation of the
        /// internal "professional interface".
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal static SubmittedMessageAdapter Create(IMessage message)
        {
            // Rejects a null message here, so every adapter wraps a real message.
            DoAssert.IfArgumentNull(message, "message");
            return new SubmittedMessageAdapter(message);
        }

        private SubmittedMessageAdapter(IMessage message)
        {
            submittedMessage = message;
        }

        /// <summary>
        /// Sets the default button of the message dialog.
        /// </summary>
        /// <param name="defaultButton"></param>
        public SubmittedMessageAdapter SetDefaultButton(DialogResultCode defaultButton)
        {
            // The default button is stored with the message through the forwarder, not in this
            // adapter, so it also applies to other adapters of the same message.
            MessageForwarder.SetDefaultButton(submittedMessage, defaultButton);
            // Returns this instance so that calls can be chained before Display.
            return this;
        }

        /// <summary>
        /// Forces the message dialog to appear in topmost state for the current message handling.
        /// </summary> 
        public SubmittedMessageAdapter TopMost()
        {
            // Affects only Display calls made through this adapter instance.
            topMost = true;
            return this;
        }

        /// <summary>
        /// Forces the message dialog to show up with the details included at all times.
        /// </summary>
        public SubmittedMessageAdapter ShowDetails()
        {
            showDetails = true;
            return this;
        }

        #region display

        /// <summary>
        /// Displays the <see cref="SubmittedMessageAdapter"/> instance by passing it to a dialog containing
        /// defined user interface for message processing.
        /// The dialog caption is fed with the name of the module which raised the <see cref="SubmittedMessageAdapter"/> object.
        /// </summary>
        /// <returns>Result of message processing. This can be either a plain <see cref="DialogResultCode"/>
        /// together with a list of further options for analysis (<see cref="DisplayedMessageAdapter"/>).
        /// </returns>
        public DisplayedMessageAdapter Display()
        {
            // The module name fills the caption resource's format placeholder.
            string caption = string.Format(
                Properties.Resources.MessageDialogCaption, submittedMessage.Data.ModuleName);
            return Display(caption);
        }

        /// <summary>
        /// Displays the <see cref="SubmittedMessageAdapter"/> instance by passing it to a dialog containing
        /// defined user interface for message processing.
        /// </summary>
        /// <param name="caption">Caption to be displayed in the message dialog.</param>
        /// <returns>Result of message processing. This can be either a plain <see cref="DialogResultCode"/>
        /// together with a list of further options for analysis (<see cref="DisplayedMessageAdapter"/>).
        /// </returns>
        public DisplayedMessageAdapter Display(string caption)
        {
            // The topmost and details flags set earlier on this adapter are passed here, so set
            // them before calling Display.
            DialogResultCode dialogResultCode = MessageForwarder.DisplayMessageAdapter(SubmittedMessage, caption, topMost, showDetails);
            return DisplayedMessageAdapter.Create(submittedMessage, dialogResultCode);
        }
        #endregion display

        /// <summary>
        /// Gets the underlying professional interface of the message.
        /// </summary>
        public IMessage SubmittedMessage { get { return submittedMessage; } }

        /// <summary>
        /// Gets a value indicating the parent <see cref="SubmittedMessageAdapter"/> if any.
        /// </summary>
        public SubmittedMessageAdapter Parent
        {
            get
            {
                IMessage parent = SubmittedMessage.Parent;
                // A root message has no parent and gives null, not an adapter.
                return parent != null ? MessageForwarder.ToAdapter(parent) : null;
            }
        }

        /// <summary>
        /// Provides the "identifier" string of the message that is shown
        /// in the dialog between the  icon and the message text.
        /// It includes module, submodule and message code as well as its 
        /// severity.
        /// </summary>
        public string MessageIdentifier
        {
            get
            {
                MessageInfoCode messageCode = SubmittedMessage.Data.MessageCode;
                // Produces a string such as "Error(100,100,1312)": severity, then main module,
                // submodule and message code.
                string messageIdentifier = string.Format(
                    "{0}({1},{2},{3})",
                    messageCode.Severity.ToString(),
                    messageCode.UniqueMessageId.MainModuleNumber.ToString(),
                    messageCode.UniqueMessageId.SubModuleNumber.ToString(),
                    messageCode.UniqueMessageId.MessageCode.ToString());
                return messageIdentifier;
            }
        }

        /// <summary>
        /// Gets the message text.
        /// </summary>
        public string MessageText
        {
            get
            {
                // Uses the current UI culture, unlike the English-only lookup in
                // MessageForwarderResourceHandler.
                return SubmittedMessage.GetMessageText(CultureInfo.CurrentUICulture);
            }
        }

        #region children handling

        /// <summary>
        /// Gets the number of children contained.
        /// </summary>
        public int NumberOfChildren
        {
            // Counts direct children only; use GetMessages for the whole tree.
            get { return SubmittedMessage.Children.Count; }
        }

        /// <summary>
        /// Gets an enumeration containing the direct children.
        /// </summary>
        public IEnumerable<SubmittedMessageAdapter> Children
        {
            get
            {
                // This is evaluated lazily, so each enumeration reads the message's current
                // children.
                foreach (var currentChild in submittedMessage.Children)
                {
                    yield return MessageForwarder.ToAdapter(currentChild);
                }
            }
        }
        #endregion children handling

        #region message tree analysis

        /// <summary>
        /// True when this message or any message below it has severity Warning or higher, so an
        /// error also makes this true.
        /// </summary>
        public bool AnyWarning
        {
            get { return GetMessages(Severity.Warning).Any(); }
        }

        /// <summary>
        /// True when this message or any message below it has severity Error or higher.
        /// </summary>
        public bool AnyError
        {
            get { return GetMessages(Severity.Error).Any(); }
        }

        public bool IsWarning
        {
            // Checks only this message, and only for Warning itself; errors give false.
            get { return submittedMessage.Data.MessageCode.Severity == torneTec.Common.MessageHandler.Severity.Warning; }
        }

        public bool IsError
        {
            // Checks only this message; Error and any higher severity count.
            get { return MessageForwarder.IsEqualOrGreater(submittedMessage.Data.MessageCode.Severity, Severity.Error); }
        }

        public void ThrowIfWarning()
        {
            ThrowIfWarning("Command aborted with warning(s)");
        }

        /// <summary>
        /// Because AnyWarning also counts errors, this throws a warning exception when only errors
        /// are present.
        /// </summary>
        public void ThrowIfWarning(string text)
        {
            if (AnyWarning)
            {
                throw new WarningMessageFoundException(text);
            }
        }

        public void ThrowIfError()
        {
            ThrowIfError("Command aborted with error(s)");
        }

        /// <summary>
        /// Searches the whole subtree, not just this message.
        /// </summary>
        public void ThrowIfError(string text)
        {
            if (AnyError)
            {
                throw new ErrorMessageFoundException(text);
            }
        }

        /// <summary>
        /// Provides messages of a certain severity class (at least warnings).
        /// </summary>
        /// <param name="severityFilter">Required "minimum" severity 
        /// (example: <c>Severity.SevereError</c> would return 
        /// severe errors and system errors).</param>
        /// <returns>Enumeration of the designated objects.</returns>
        public IEnumerable<SubmittedMessageAdapter> GetMessages(Severity severityFilter)
        {
            // Uses the same equal-or-greater comparison as IsError, applied to every node of the
            // tree.
            foreach (var currentMessage in GetMessages())
            {
                torneTec.Common.MessageHandler.Severity childSeverity = currentMessage.SubmittedMessage.Data.MessageCode.Severity;
                if (MessageForwarder.IsEqualOrGreater(childSeverity, severityFilter))
                {
                    yield return currentMessage;
                }
            }
        }

        /// <summary>
        /// Provides a recursive overview of the message hierarchy.
        /// </summary>
        /// <returns>Recursive object enumeration providing the parent and children
        /// tree.</returns>
        public IEnumerable<SubmittedMessageAdapter> GetMessages()
        {
            // Pre-order: this message is yielded first, then each child's subtree in turn. The
            // walk is lazy and runs again on every enumeration.
            yield return MessageForwarder.ToAdapter(SubmittedMessage);

            // The recursion depth equals the tree depth, and every level adds a nested iterator.
            foreach (var currentChild in Children)
            {
                foreach
                    (var currentRecursiveChild in
                    currentChild.GetMessages())
                {
                    yield return currentRecursiveChild;
                }
            }
        }
        #endregion message tree analysis

		#region context

		public SubmittedMessageAdapter RemoveContext()
		{
			// The context calls only forward this message to MessageForwarder; the adapter keeps
			// no context state of its own.
			MessageForwarder.RemoveContextMessage(SubmittedMessage);
			return this;
		}

		public SubmittedMessageAdapter SetAsContext()
		{
			MessageForwarder.SetContextMessage(SubmittedMessage);
			return this;
		}

		public SubmittedMessageAdapter SetAsRootContext()
		{
			// Returns this instance so that it can be chained like the other setters.
			MessageForwarder.SetRootContextMessage(SubmittedMessage);
			return this;
		}
#endregion context
	}
}
