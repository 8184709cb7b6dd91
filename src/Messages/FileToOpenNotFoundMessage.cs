using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    /// <summary>
    /// Message to echo when a file to open cannot be found.
    /// </summary>
    public class FileToOpenNotFoundMessage : global::torneTec.SystemDesk.Core.RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileToOpenNotFoundMessage"/> class.
        /// </summary>
        /// <param name="fullFileName">The full filename of the file to open</param>
        public FileToOpenNotFoundMessage(string fullFileName)
            : base(Severity.Error)
        {         
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1311;
            this.DialogFormat = DialogFormat.OK;

            AddParameter(fullFileName);
        }
    }
}
