using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// Despite the file name, this warning with code 1305 is about a missing file, and the argument
    /// becomes parameter 1.
    /// </summary>
    public class FileNotFoundMessage : RawMessage
    {
        // Warning message to echo when a file cannot be found
        public FileNotFoundMessage(
            string argument)
            : base(Severity.Warning)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1305;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(argument);
        }
    }
    // Warning message to echo that a command line argument that
    // requires an explicit value limited to ON or OFF values has been
    // passed without it.
    internal class InvalidCommandLineArgumentMessage : RawMessage
    {
        /// <summary>
        /// Warning with code 1300. The name of the argument that has no ON/OFF value becomes
        /// parameter 1.
        /// </summary>
        internal InvalidCommandLineArgumentMessage(
            string argumentName)
            : base(Severity.Warning)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1300;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(argumentName);
        }
    }
}
