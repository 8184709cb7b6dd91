using System.Collections.Generic;

namespace torneTec.SystemDesk.Core
{
	/// <summary>
	/// Owns the relevant constant data of a template to be instantiated (message data plus 
	/// message structure).
	/// </summary>
	public class RawMessage
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RawMessage"/> class.
		/// </summary>
		protected RawMessage()
		{
			// Placeholder values that subclasses are expected to overwrite; -1 marks a module or
			// code that has not been set.
			this.moduleName = string.Empty;
			this.mainModuleNumber = -1;
			this.subModuleNumber = -1;
			this.messageCode = -1;
			// Without an explicit severity, a message defaults to Error.
			this.severity = Severity.Error;
			this.dialogFormat = DialogFormat.OK;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RawMessage"/> class.
		/// </summary>
		protected RawMessage(Severity severity)
		{
			this.moduleName = string.Empty;
			this.mainModuleNumber = -1;
			this.subModuleNumber = -1;
			this.messageCode = -1;
			this.severity = severity;
			this.dialogFormat = DialogFormat.OK;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RawMessage"/> class.
		/// </summary>
		protected RawMessage(Severity severity, IParameterListItem parameter)
		{
			// The parameter list starts empty here, and the single parameter passed in becomes
			// placeholder 1.
			this.moduleName = string.Empty;
			this.mainModuleNumber = -1;
			this.subModuleNumber = -1;
			this.messageCode = -1;
			this.severity = severity;
			this.dialogFormat = DialogFormat.OK;

			// for simplicity pass one parameter
			this.parameters = new List<IParameterListItem>();
			// A null parameter throws ArgumentNullException.
			AddParameter(parameter);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RawMessage"/> class.
		/// </summary>
		protected RawMessage(Severity severity,
			DialogFormat dialogFormat,
			int mainModuleNumber,
			int subModuleNumber,
			int messageCode,
			string moduleName,
			IParameterListItem parameter)
		{
			this.moduleName = moduleName;
			this.mainModuleNumber = mainModuleNumber;
			this.subModuleNumber = subModuleNumber;
			this.messageCode = messageCode;
			this.severity = severity;
			this.dialogFormat = dialogFormat;

			this.parameters = new List<IParameterListItem>();
			AddParameter(parameter);
		}
		#endregion constructors

		/// <summary>
		/// Gets or sets the dialog format.
		/// </summary>
		/// <value>The dialog format.</value>
		public DialogFormat DialogFormat
		{
			get { return this.dialogFormat; }
			set { this.dialogFormat = value; }
		}

		/// <summary>
		/// Gets or sets the main module number.
		/// </summary>
		/// <value>The main module number.</value>
		public int MainModuleNumber
		{
			get { return this.mainModuleNumber; }
			set { this.mainModuleNumber = value; }
		}

		/// <summary>
		/// Gets or sets the message code.
		/// </summary>
		/// <value>The message code.</value>
		public int MessageCode
		{
			get { return this.messageCode; }
			set { this.messageCode = value; }
		}

		/// <summary>
		/// Gets or sets the name of the module.
		/// </summary>
		/// <value>The name of the module.</value>
		public string ModuleName
		{
			get { return this.moduleName; }
			set { this.moduleName = value; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public IList<IParameterListItem> Parameters
		{
			get { return this.parameters; }
		}

		/// <summary>
		/// Gets or sets the severity.
		/// </summary>
		/// <value>The severity.</value>
		public Severity Severity
		{
			get { return this.severity; }
			set { this.severity = value; }
		}

		/// <summary>
		/// Gets or sets the sub module number.
		/// </summary>
		/// <value>The sub module number.</value>
		public int SubModuleNumber
		{
			get { return this.subModuleNumber; }
			set { this.subModuleNumber = value; }
		}
		#region parameter handling

		/// <summary>
		/// Adds a message parameter to the current configuration.
		/// </summary>
		/// <param name="parameter">Message parameter to add.</param>
		public void AddParameter(IParameterListItem parameter)
		{
			// Null parameters are never stored, so every entry in the list is non-null.
			if (parameter == null)
			{
				throw new System.ArgumentNullException("parameter");
			}

			// Constructors without a parameter leave the list null, so it is created here on the
			// first add.
			if (this.parameters == null)
			{
				this.parameters = new List<IParameterListItem>();
			}
			this.parameters.Add(parameter);
		}

		/// <summary>
		/// Adds a message parameter to the current configuration.
		/// </summary>
		/// <param name="value">Text for message parameter to add.</param>
		public void AddParameter(string value)
		{
			AddParameter(new ParameterListItem(value));
		}

		/// <summary>
		/// Adds a message parameter to the current configuration.
		/// </summary>
		/// <param name="value">Text for message parameter to add.</param>
		/// <param name="linkInfo">The link info.</param>
		public void AddParameter(string value, string linkInfo)
		{
			AddParameter(new ParameterListItem(value, linkInfo));
		}

		/// <summary>
		/// Adds a collection of message parameters to the current message object.
		/// </summary>
		/// <param name="parameters">Message parameters to add.</param>
		public void AddParameters(ICollection<IParameterListItem> parameters)
		{
			if (parameters == null)
			{
				throw new System.ArgumentNullException("parameters");
			}

			// The initial capacity matches the incoming count; parameters already present are kept
			// and the new ones are appended.
			if (this.parameters == null)
			{
				this.parameters =
					new List<IParameterListItem>(parameters.Count);
			}

			foreach (var currentParameter in parameters)
			{
				// Each item goes through the null check, so a null entry throws after the earlier
				// entries have already been added.
				AddParameter(currentParameter);
			}
		}
		#endregion parameter handling

		#region children message handling

		/// <summary>
		/// "Links" a message from another object to the message object under construction
		/// at the moment.
		/// Note that the child message will be none the less visible in the message feedback
		/// by "well-written" message consumers (see <see cref="SubmittedMessageAdapter"/> class), as
		/// all child messages will unwind recursively.
		/// </summary>
		/// <param name="childMessage">Message to set up a relation with.</param> 
		public void AddChild(RawMessage childMessage)
		{
			// The list is created on the first add. A null child is stored without a check.
			if (childMessages == null)
			{
				childMessages = new List<RawMessage>();
			}
			this.childMessages.Add(childMessage);
		}

		/// <summary>
		/// Provides all "child" message objects of this message instance.
		/// </summary>
		public IEnumerable<RawMessage> ChildMessages
		{
            get 
            {
                // Creates an empty list instead of returning null, so callers can always
                // enumerate.
                if (childMessages == null)
                {
                    childMessages = new List<RawMessage>();
                }
                return childMessages;
            }
		}
		#endregion children message handling

		/// <summary>
		/// Transforms the internal message properties to a <see cref="MessageHelper.SubmittedMessageAdapter"/>
		/// type for external presentation by a client.
		/// </summary>
		/// <returns>Wrapped <see cref="MessageHelper.SubmittedMessageAdapter"/> object.</returns>
		public MessageHelper.SubmittedMessageAdapter Submit()
		{
			// The message is handed to MessageForwarder, which returns the adapter used to display
			// it and walk its tree.
			return MessageForwarder.SubmitMessage(this);
		}

		#region attributes
		DialogFormat dialogFormat;
		int mainModuleNumber;
		int messageCode;
		string moduleName;
		List<IParameterListItem> parameters;
		Severity severity;
		int subModuleNumber;
		IList<RawMessage> childMessages;
		#endregion attributes

	}
}
