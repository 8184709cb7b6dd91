using System.Globalization;
using System.IO;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageResourceHandler;

namespace torneTec.SystemDesk.Core
{
	/// <summary>
	/// Internally used class for resolving the raw message texts of 
	/// <see cref="RawMessage"/> instances as they are needed in the 
	/// <see cref="MessageForwarder"/> class.
	/// </summary>
	public static class MessageForwarderResourceHandler
	{
		#region message text lookup

		/// <summary>
		/// Built once, on the first call, from the "Messages" folder one level above the
		/// executable's folder, and reused by every later call.
		/// </summary>
		private static ITextResourceContainer textResourceContainer;
		/// <summary>
		/// Built from the path passed to the two-argument overload, and built anew when a call
		/// passes another path.
		/// </summary>
		private static ITextResourceContainer textResourceContainerForPath;
		private static string resourcePathForContainer;

		/// <summary>
		/// Resolves the English text for the message's main module, submodule and code, then fills
		/// in its parameters.
		/// </summary>
		public static string GetMessageText(RawMessage message)
		{
			if (textResourceContainer == null)
			{
				// The executable's folder is taken from the running Windows Forms application, and
				// its parent holds "Messages". For example, an executable in C:\Tool\bin gives
				// C:\Tool\Messages.
				FileInfo exeFile = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
				string exeDir = exeFile.Directory.Parent.FullName;
				string messagesPath = exeDir + @"\Messages";
				textResourceContainer = TextResourceContainerFactory.Create();
				textResourceContainer.AddResourcePath(messagesPath, SearchOption.TopDirectoryOnly);
			}

// no need to pass current application culture here - this message resource contains
// English texts only! => MessageForwarder will resolve all content into the current 
// thread's culture possessing the messages adapted to the chosen language!
			string messageText = textResourceContainer.GetMessageText(
				message.MainModuleNumber, message.SubModuleNumber, message.MessageCode,
				new CultureInfo("en-US"));

			// Parameters are converted to the form MessageHelper expects and inserted with the
			// same fixed English culture used for the lookup.
			string convertedMessageText = torneTec.Common.MessageHandler.MessageHelper.ReplaceParameterPlaceholder(
				messageText, MessageForwarder.ConvertIParameterList(message.Parameters), 
				new CultureInfo("en-US"), false);

			return convertedMessageText;
		}

		/// <summary>
		/// Same lookup as the other overload, but against a resource path chosen by the caller.
		/// </summary>
		public static string GetMessageText(RawMessage message, string messageResourceFilePath)
		{
			if (textResourceContainerForPath == null || resourcePathForContainer != messageResourceFilePath)
			{
				textResourceContainerForPath = TextResourceContainerFactory.Create();
				textResourceContainerForPath.AddResourcePath(messageResourceFilePath, SearchOption.TopDirectoryOnly);
				resourcePathForContainer = messageResourceFilePath;
			}

			// no need to pass current application culture here - this message resource contains
			// English texts only! => MessageForwarder will resolve all content into the current 
			// thread's culture possessing the messages adapted to the chosen language!
			string messageText = textResourceContainerForPath.GetMessageText(
				message.MainModuleNumber, message.SubModuleNumber, message.MessageCode,
				new CultureInfo("en-US"));

			string convertedMessageText = torneTec.Common.MessageHandler.MessageHelper.ReplaceParameterPlaceholder(
				messageText, MessageForwarder.ConvertIParameterList(message.Parameters),
				new CultureInfo("en-US"), false);

			return convertedMessageText;
		}
		#endregion message text lookup
	}
}
