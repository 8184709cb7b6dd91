using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
	/// <summary>
	/// Message to echo when access to a file was denied.
	/// </summary>
	public class FileAccessWasDeniedMessage : RawMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileAccessWasDeniedMessage"/> class.
		/// </summary>
		/// <param name="fullFileName">Complete file name containing absolute path.</param>
		public FileAccessWasDeniedMessage(string fullFileName)
			: base(Severity.Error)
		{         
			this.ModuleName = CoreLibrary.ModuleName;
			this.MainModuleNumber = CoreLibrary.MainModuleNumber;
			this.SubModuleNumber = CoreLibrary.SubModuleNumber;
			this.MessageCode = 1312;
			this.DialogFormat = DialogFormat.OK;

			AddParameter(fullFileName);
		}
	}
}
