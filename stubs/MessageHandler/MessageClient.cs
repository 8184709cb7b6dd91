// Stand-in for the maker's message handler: the event arguments of link and help clicks
// (torneTec.Common.MessageHandler.MessageClient) and the exception raised when the message service
// cannot be connected (torneTec.Common.MessageHandler.Exceptions.MessageServiceConnectException).
using System;
using torneTec.Common.MessageHandler;

namespace torneTec.Common.MessageHandler.MessageClient
{
    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(IParameterListItem parameter, int xCoord, int yCoord)
        {
            Parameter = parameter;
            XCoord = xCoord;
            YCoord = yCoord;
        }

        public IParameterListItem Parameter { get; private set; }
        public int XCoord { get; private set; }
        public int YCoord { get; private set; }
    }

    public class HelpEventArgs : EventArgs
    {
        public HelpEventArgs(string fileName, int mainModuleNumber, int subModuleNumber, int messageCode)
        {
            FileName = fileName;
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
            MessageCode = messageCode;
        }

        public string FileName { get; private set; }
        public int MainModuleNumber { get; private set; }
        public int SubModuleNumber { get; private set; }
        public int MessageCode { get; private set; }
    }
}

namespace torneTec.Common.MessageHandler.Exceptions
{
    /// <summary>Raised when the message handler cannot be reached.</summary>
    public class MessageServiceConnectException : Exception
    {
        public MessageServiceConnectException(string message) : base(message)
        {
        }
    }
}
