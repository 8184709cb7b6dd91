using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
	/// <summary>
	/// Message to echo when a file has not been assigned to a window or application.
	/// </summary>
	public class FileToOpenHasNoAssociationMessage : RawMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileToOpenHasNoAssociationMessage"/> class.
		/// </summary>
		/// <param name="messageText">The message text.</param>
		public FileToOpenHasNoAssociationMessage(string messageText)
			: base(Severity.Error)
		{
			this.ModuleName = CoreLibrary.ModuleName;
			this.MainModuleNumber = CoreLibrary.MainModuleNumber;
			this.SubModuleNumber = CoreLibrary.SubModuleNumber;
			this.MessageCode = 1314;
			this.DialogFormat = DialogFormat.OK;

			AddParameter(messageText);
		}
	}
}
