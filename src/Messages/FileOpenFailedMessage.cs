using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
	/// <summary>
	/// Message to echo when opening a file failed.
	/// </summary>
	public class FileOpenFailedMessage : RawMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileOpenFailedMessage"/> class.
		/// </summary>
		/// <param name="fullFileName">Complete file name containing absolute path.</param>
		public FileOpenFailedMessage(string fullFileName)
			: base(Severity.Error)
		{
			this.ModuleName = CoreLibrary.ModuleName;
			this.MainModuleNumber = CoreLibrary.MainModuleNumber;
			this.SubModuleNumber = CoreLibrary.SubModuleNumber;
			this.MessageCode = 1313;
			this.DialogFormat = DialogFormat.OK;

			AddParameter(fullFileName);
		}
	}
}
