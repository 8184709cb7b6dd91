using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    // Warning message to echo that a value for a command line argument is invalid
    internal class InvalidValueForCommandLineArgumentMessage : RawMessage
    {
        /// <summary>
        /// Warning with code 1310. The argument name becomes parameter 1.
        /// </summary>
        internal InvalidValueForCommandLineArgumentMessage(
            string argumentName)
			: base(Severity.Warning)
		{
			this.ModuleName = CoreLibrary.ModuleName;
			this.MainModuleNumber = CoreLibrary.MainModuleNumber;
			this.SubModuleNumber = CoreLibrary.SubModuleNumber;
			this.MessageCode = 1310;
			this.DialogFormat = DialogFormat.OK;

			AddParameter(argumentName);
		}
	}
}
