using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core.Messages
{
    // Echoed when the project root that is set up as program setting does
    // not exist at runtime.
    internal class ProjectRootNotFoundMessage : RawMessage
    {
        /// <summary>
        /// Error with code 1130. The project root path is shown and also linked as a URL.
        /// </summary>
        internal ProjectRootNotFoundMessage(
            string projectRoot)
            : base(Severity.Error)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1130;
            this.DialogFormat = DialogFormat.OK;

// Provide link for the non-existing project root link
			string linkInfo = MessageForwarder.EncodeParameterLinkInfo(
				LinkType.URL,
				projectRoot);

			AddParameter(projectRoot, linkInfo);
        }
    }

	// Echoed when the project root selected for a run does exist.
	// In general, the user will not see this right away, as this
	// message will stay in the message report until an error/warning
	// shows up and the user requests to view this message report.
	//
	// However, in situations like unattended remote desktop control, 
	// this might be a desired situation for report editors that want
	// to know about execution circumstances.
    internal class ProjectRootInfoMessage : RawMessage
    {
        /// <summary>
        /// Info with code 1135, shown as a report entry rather than a prompt. The path is linked as
        /// a URL.
        /// </summary>
        internal ProjectRootInfoMessage(
            string projectRoot)
            : base(Severity.Info)
        {
            this.ModuleName = CoreLibrary.ModuleName;
            this.MainModuleNumber = CoreLibrary.MainModuleNumber;
            this.SubModuleNumber = CoreLibrary.SubModuleNumber;
            this.MessageCode = 1135;
            this.DialogFormat = DialogFormat.OK;

            // Provide a link for the read-access "unlocked" project root
			string linkInfo = MessageForwarder.EncodeParameterLinkInfo(
				LinkType.URL,
				projectRoot);

			AddParameter(projectRoot, linkInfo);
        }
    }
}
