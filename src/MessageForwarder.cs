/*
 * Static facade between the application and the message handler library: it configures the handler
 * once, submits message trees, tracks per-thread context messages and displays dialogs. Initialize
 * must succeed before submission, display and help settings take effect. Until then ForwardMessage
 * returns DummyMessageForNUnit and DisplayMessageAdapter only returns the message's default
 * button. Each thread keeps its own stack of context messages, and a submitted message without an
 * explicit parent attaches to the top of that stack. Link clicks on message parameters are parsed
 * into a link type and passed to every registered IParameterLinkManager that supports it, which
 * fill a context menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Common.MessageHandler.Exceptions;
using torneTec.Common.MessageHandler.MessageClient;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Internal;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core.Special;
using torneTec.SystemDesk.Core.Properties;
using HandlerDialogResultCode = torneTec.Common.MessageHandler.DialogResultCode;
using HandlerSeverity = torneTec.Common.MessageHandler.Severity;
using HandlerDialogFormat = torneTec.Common.MessageHandler.DialogFormat;
using HandlerParameterListItem = torneTec.Common.MessageHandler.ParameterListItem;
using IHandlerParameterListItem = torneTec.Common.MessageHandler.IParameterListItem;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    ///  Provides methods for managing the message handling of an application as well as message submittion and display.
    /// </summary>
    public static class MessageForwarder
    {
        /// <summary>
        /// Assigned only in Initialize. ShowHelpButton and the display settings read and write
        /// through it, so they depend on a successful Initialize.
        /// </summary>
        private static IProductInformation prodInfo;
        private static MessageBrowserPanel messageBrowserPanel;
        /// <summary>
        /// Set only after every step of Initialize has succeeded, and cleared by Terminate.
        /// </summary>
        private static bool messageHandlerIsInitialized = false;
        private static IMessageHandlerAdvanced messageHandler = null;
        /// <summary>
        /// Turned false by a failed connection. Nothing in this class sets it back, so Initialize
        /// never retries after that.
        /// </summary>
        private static bool messageHandlerIsEnabled = true;
        /// <summary>
        /// Replaced by the module name in Initialize. Until then, log path and message module names
        /// use "NoName".
        /// </summary>
        private static string applicationModuleName = "NoName";
        /// <summary>
        /// Incremented each time a root context is set and appended to the text of new root
        /// messages, so successive roots read "...[0]", "...[1]", and so on.
        /// </summary>
        private static uint actionCounter = 0;
        /// <summary>
        /// Returned by ForwardMessage instead of a real message when the handler is not
        /// initialized.
        /// </summary>
        private static IMessage dummyMessageForNUnit = null;

        // Supporting for parallel calling. The message must be assigned to the respective calling thread
        private static Dictionary<int, Stack<IMessage>> currentThreadDictionary = new Dictionary<int, Stack<IMessage>>();

        /// <summary>
        /// Kept in registration order. EncodeParameterLinkInfo uses the first manager that supports
        /// a link type, while OnLinkClick asks every supporting manager. Nothing here prevents the
        /// same manager from being added twice.
        /// </summary>
        private static List<IParameterLinkManager> parameterLinkManagers = new List<IParameterLinkManager>();

        public static IMessage DummyMessageForNUnit
        {
            get { return dummyMessageForNUnit; }
            set { dummyMessageForNUnit = value; }
        }

        public static string LogFilePath
        {
            // Computed on each read. Example: module name "Editor" gives ApplicationUserData +
            // "\Editor.log".
            get { return EnvironmentManager.ApplicationUserData + "\\" + applicationModuleName + ".log"; }
        }

        /// <summary>
        /// This flag defines whether help button is visible or not in the message dialog
        /// </summary>
        public static bool ShowHelpButton
        {
            get { return prodInfo.ShowHelpButton; }
            set { prodInfo.ShowHelpButton = value; }
        }


        /// <summary>
        /// Initializes the message forwarder
        /// </summary>
        public static void Initialize(int mainModuleNumber, int subModuleNumber, string moduleName, string moduleVersion)
        {
            // A connection failure leaves messageHandlerIsEnabled false, so later calls return
            // here without trying again.
            if (messageHandlerIsInitialized || !messageHandlerIsEnabled)
            {
                // already initialized or unable to connect
                return;
            }

            try
            {
                applicationModuleName = moduleName;
                messageHandler = new MessageHandlerAdvanced();
                string processPath = System.Windows.Forms.Application.ExecutablePath;
                FileInfo processInfo = new FileInfo(processPath);
                // The root is the parent of the executable's folder. For example, an executable in
                // C:\App\bin gives C:\App, and message assemblies are looked for under
                // C:\App\Messages.
                string processRootDir = processInfo.Directory.Parent.FullName;

                var assemblyFilter = processRootDir + @"\Messages";
                messageHandler.InitializeInProc(mainModuleNumber, subModuleNumber, moduleName, LogFilePath,  new string[]{assemblyFilter});
                messageHandler.AddResourcePath(Path.Combine(processRootDir, Resources.MessageHandlerMSGRESLocation));
                prodInfo = messageHandler.ProductInfo;
                prodInfo.ProductName = moduleName;

                // The help callback always reports that help is available, so each message dialog
                // can offer help through OnHelpClick.
                prodInfo.HasHelpListener = CheckHasHelp;
                prodInfo.HelpClick += OnHelpClick;
                prodInfo.LinkClick += OnLinkClick;

                prodInfo.WriteProductLogHeader(string.Empty, true, false);
                prodInfo.MessageCreationMode = MessageCreateMode.OnlyInMainThread;
                prodInfo.MessageControlView = MessageControlView.NotUsedAnymore;
                prodInfo.Logging = true;
                prodInfo.Serialize = false;
                prodInfo.DisplayMode = DisplayMode.ReplaceableDialog;
                prodInfo.DialogsTopMost = false;

                // Registers the URL link manager; its own guard keeps repeated initialization from
                // adding it twice.
                UrlParameterLinkManager.Initialize();

                messageHandlerIsInitialized = true;
            }
            catch (MessageServiceConnectException exception)
            {
                // Only a connection failure is caught; it is reported in a message box unless the
                // application runs in batch mode. Any other exception propagates with
                // messageHandlerIsInitialized still false.
                messageHandlerIsEnabled = false;
                if (!CommandLineManager.BatchMode)
                {
                    MessageBox.Show(exception.Message, Resources.CouldNotConnectToMessageService);
                }
            }
        }

        /// <summary>
        /// Adds a resource path.
        /// </summary>
        public static void AddResourcePath(string resourcePath)
        {
            // Calls the handler directly, so it requires a handler that Initialize created and
            // Terminate has not cleared.
            messageHandler.AddResourcePath(resourcePath);
        }

        /// <summary>
        /// Destroys the MessageHandler.
        /// </summary>
        public static void Terminate()
        {
            // Writes the log terminator and destroys the handler, ignoring any failure. The
            // handler and flag are reset so Initialize can run again, provided no connection
            // failure has disabled it.
            if (messageHandler != null)
            {
                IProductInformation productInfo = messageHandler.ProductInfo;
                try
                {
                    if (productInfo != null)
                    {
                        productInfo.WriteProductLogTerminator(string.Format(Resources.ProductLogTerminator,
                            applicationModuleName));
                    }

                    messageHandler.DestroyMessageHandler();
                }
                catch
                {
                    // Ignore any errors
                }
                messageHandler = null;
                messageHandlerIsInitialized = false;
            }
        }

        /// <summary>
        /// Create the message browser control.
        /// </summary>
        /// <returns>A <see cref="Control"/>.</returns>
        public static Control CreateMessageBrowserControl()
        {
            // Returns null before initialization. The created panel is kept so that ClearMessages,
            // RefreshMessageBrowser and SetRootContextMessage can reach it.
            if (!messageHandlerIsInitialized)
            {
                return null;
            }

            messageBrowserPanel = new MessageBrowserPanel(messageHandler);
            return messageBrowserPanel;
        }

        /// <summary>
        /// Removes all messages in the message control
        /// </summary>
        public static void ClearMessages()
        {
            if (messageBrowserPanel != null)
            {
                messageBrowserPanel.ClearMessages();
            }
        }

        public static void RefreshMessageBrowser()
        {
            if (messageBrowserPanel == null || messageBrowserPanel.IsDisposed)
            {
                return;
            }

            messageBrowserPanel.RefreshMessageBrowserPanel();
        }

        public static void ShowMessageBrowserDialog()
        {
            if (!messageHandlerIsInitialized)
            {
                return;
            }

            // Shows the shared history buffer in a separate dialog, titled with the module name.
            messageHandler.DisplayMessageBrowserDialog(MessageBrowserPanel.HistoryBuffer,
                string.Format(Resources.MessageBrowserCaption, applicationModuleName));
        }

        #region Context handling

        internal static void SetContextMessage(IMessage message)
        {
            // Makes message the top of this thread's context stack. An empty stack or a new
            // message is pushed. If the message is already on the stack, everything above it is
            // popped. Example: with A, B, C from bottom to top, setting A pops C and B, and
            // setting D pushes D.
            Stack<IMessage> messages = GetCurrentMessageStack();
            // stack empty yet
            if (messages.Count == 0)
            {
                messages.Push(message);
            }
            // message exist in stack
            else if (messages.Contains(message))
            {
                while (messages.Count > 0)
                {
                    if (message == messages.Peek())
                    {
                        break;
                    }
                    messages.Pop();
                }
            }
            else
            {
                // put in at the front
                messages.Push(message);
            }
        }

        public static SubmittedMessageAdapter CreateRootContextMessage()
        {
            // The text carries the current actionCounter, which SetRootContextMessage increments,
            // so each root message gets a distinct suffix.
            RawMessage rootInfo =
                new InfoMessage(Resources.RootMessageString + "[" +
                                actionCounter.ToString()
                                + "]");
            return rootInfo.Submit().SetAsRootContext();
        }

        internal static SubmittedMessageAdapter SetRootContextMessage(IMessage message)
        {
            // Clears this thread's stack so the message becomes its only entry, then counts the
            // new action. The message goes to the open browser panel, or otherwise into the
            // history buffer used by the browser dialog.
            Stack<IMessage> messages = GetCurrentMessageStack();
            while (messages.Count > 0)
            {
                messages.Pop();
            }
            SetContextMessage(message);
            ++actionCounter;
            if (messageBrowserPanel != null && !messageBrowserPanel.IsDisposed)
            {
                messageBrowserPanel.AddMessage(message);
            }
            else
            {
                MessageBrowserPanel.HistoryBuffer.Add(message);
            }
            return message.ToAdapter();
        }

        public static SubmittedMessageAdapter GetContextMessage()
        {
            // Returns the top of the calling thread's stack, or null when that stack is empty.
            Stack<IMessage> messages = GetCurrentMessageStack();
            if (messages.Count > 0)
            {
                return messages.Peek().ToAdapter();
            }
            return null;
        }

        public static void RemoveContext()
        {
            // Pops only the top entry; an empty stack is left as it is.
            Stack<IMessage> messages = GetCurrentMessageStack();
            if (messages.Count > 0)
            {
                messages.Pop();
            }
        }

        internal static void RemoveContextMessage(IMessage message)
        {
            // Pops the given message and everything above it. Example: with A, B, C from bottom to
            // top, removing B leaves A. If the message is not on the stack, the whole stack is
            // emptied.
            Stack<IMessage> messages = GetCurrentMessageStack();
            while (messages.Count > 0)
            {
                // Message found
                if (message == messages.Peek())
                {
                    messages.Pop();
                    return;
                }
                messages.Pop();
            }
        }

        private static Stack<IMessage> GetCurrentMessageStack()
        {
            // Each managed thread id gets its own stack, created on first use. The lock guards
            // only the shared dictionary; each stack is used by its own thread.
            int threadId = Thread.CurrentThread.ManagedThreadId;
            Stack<IMessage> messages;
            lock (currentThreadDictionary)
            {
                if (currentThreadDictionary.ContainsKey(threadId))
                {
                    messages = currentThreadDictionary[threadId];
                }
                else
                {
                    messages = new Stack<IMessage>();
                    currentThreadDictionary.Add(threadId, messages);
                }
            }

            return messages;
        }
        #endregion

        #region Submit

        internal static IMessage ForwardMessage(RawMessage message, IMessage parent)
        {
            // Without an initialized handler nothing is submitted, and the test placeholder is
            // returned, which may be null.
            if (!messageHandlerIsInitialized)
            {
                return dummyMessageForNUnit;
            }

            string moduleName;
            int mainModuleNumber;
            int subModuleNumber;
            Stack<IMessage> messages;
            // Without an explicit parent, the message becomes a child of the calling thread's
            // current context message, if there is one.
            if (parent == null)
            {
                messages = GetCurrentMessageStack();
                if (messages.Count > 0)
                {
                    parent = messages.Peek();
                }
            }
            // -1 module numbers inherit the parent's numbers. Without a parent, -1 is passed on
            // unchanged.
            if (message.MainModuleNumber == -1 && parent != null)
            {
                mainModuleNumber = parent.Data.MessageCode.UniqueMessageId.MainModuleNumber;
            }
            else
            {
                mainModuleNumber = message.MainModuleNumber;
            }

            if (message.SubModuleNumber == -1 && parent != null)
            {
                subModuleNumber = parent.Data.MessageCode.UniqueMessageId.SubModuleNumber;
            }
            else
            {
                subModuleNumber = message.SubModuleNumber;
            }

            // An explicit module name wins; otherwise the application module name is used, whether
            // or not there is a parent.
            if (string.IsNullOrEmpty(message.ModuleName) && parent != null)
            {
                moduleName = applicationModuleName;
            }
            else if (!string.IsNullOrEmpty(message.ModuleName))
            {
                moduleName = message.ModuleName;
            }
            else
            {
                moduleName = applicationModuleName;
            }

            IMessage currentMessage = messageHandler.SubmitChildMessage(message.MessageCode, (HandlerSeverity)message.Severity,
                (HandlerDialogFormat)message.DialogFormat, ConvertIParameterList(message.Parameters), parent, mainModuleNumber,
                subModuleNumber, moduleName);
            // Reached only when neither an explicit parent nor a context existed. A top-level
            // message that is not log-only is set as root context, and the top context entry is
            // then popped.
            if (parent == null && message.DialogFormat != DialogFormat.LogFile )
            {
                currentMessage.ToAdapter().SetAsRootContext();
                RemoveContext();
            }


            // Children are forwarded with this message as explicit parent, so they bypass the
            // context stack and form a tree below it.
            foreach (RawMessage childMessage in message.ChildMessages)
            {
                ForwardMessage(childMessage, currentMessage);
            }

            return currentMessage;
        }

        #region Convert

        public static ICollection<IHandlerParameterListItem> ConvertIParameterList(IList<IParameterListItem> input)
        {
            // A null list converts to null; otherwise items are copied in their original order.
            if (input != null)
            {
                ICollection<IHandlerParameterListItem> target = new List<IHandlerParameterListItem>();

                foreach (IParameterListItem item in input)
                {
                    target.Add(ConvertParameterListItem(item));
                }

                return target;
            }
            return null;
        }

        private static HandlerParameterListItem ConvertParameterListItem(IParameterListItem input)
        {
            HandlerParameterListItem result = new HandlerParameterListItem
            {
                LinkInfo = input.LinkInfo,
                Value = input.Value
            };
            return result;
        }

        #endregion

        #endregion

        public static void AddParameterLinkManager(IParameterLinkManager linkManager)
        {
            // Managers added here take part in link encoding and in link-click menus.
            parameterLinkManagers.Add(linkManager);
        }

        public static string EncodeParameterLinkInfo(LinkType linkType, object linkObject)
        {
            // Example: LinkType.URL with "C:\x" gives "<url>C:\x</url>" through the URL manager. A
            // type that no manager supports gives an empty string.
            foreach (IParameterLinkManager parameterLinkManager in parameterLinkManagers)
            {
                if (parameterLinkManager.SupportsLinkType(linkType))
                {
                    return parameterLinkManager.EncodeParameterLinkInfo(linkObject);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Link handler
        /// </summary>
        private static void OnLinkClick(object sender, LinkEventArgs e)
        {
            IMessage message = sender as IMessage;
            IHandlerParameterListItem linkData = e.Parameter;

            // Parameters without link info are not links, so there is nothing to show.
            if (string.IsNullOrEmpty(linkData.LinkInfo))
            {
                return;
            }

            LinkType linkType;
            string tempLinkType;
            // The text between the leading "<" and the first ">" is the link tag. Example:
            // "<url>C:\x</url>" gives "url". Text that does not start with "<" produces an error
            // dialog instead of a menu.
            if (linkData.LinkInfo.StartsWith("<") && linkData.LinkInfo.IndexOf('>') > 0)
            {
                // extract the tag
                tempLinkType = linkData.LinkInfo.Substring(1, linkData.LinkInfo.IndexOf('>') - 1);
                linkType = ConvertLinkType(tempLinkType);
            }
            else
            {
                RawMessage errorMessage =
                    new ErrorMessage(
                        String.Format(
                            "Invalid LinkInfo for message parameter: " + " \"{0}\"",
                            linkData.LinkInfo));
                errorMessage.Submit().Display();
                return;
            }

            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.RenderMode = ToolStripRenderMode.System;
            bool isKnownLinkType = false;
            // Every supporting manager adds its items to the same menu, each receiving its own
            // copy of the parameter in the Core item type.
            foreach (IParameterLinkManager parameterLinkManager in parameterLinkManagers)
            {
                if (parameterLinkManager.SupportsLinkType(linkType))
                {
                    isKnownLinkType = true;
                    ParameterListItem item = ConvertParameterListItemRevert(linkData);
                    parameterLinkManager.AddContextMenuItems(message, item, contextMenuStrip);
                }
            }

            // Unknown tags map to LinkType.None; if no manager supports the type, the menu is
            // never shown.
            if (!isKnownLinkType)
            {
                return;
            }

            // A supported type can still produce no items, in which case no empty menu pops up.
            if (contextMenuStrip.Items.Count > 0)
            {
                contextMenuStrip.Show(e.XCoord, e.YCoord);
            }
        }

        private static LinkType ConvertLinkType(string tempLinkType)
        {
            // Matching is case-sensitive, so "URL" maps to LinkType.None.
            switch (tempLinkType)
            {
                case "url":
                    return LinkType.URL;
                case "entity":
                    return LinkType.Entity;
            }
            return LinkType.None;
        }

        private static ParameterListItem ConvertParameterListItemRevert(IHandlerParameterListItem input)
        {
            ParameterListItem result = new ParameterListItem(input.Value, input.LinkInfo);

            return result;
        }

        /// <summary>
        /// Help handler
        /// </summary>
        private static void OnHelpClick(object sender, torneTec.Common.MessageHandler.MessageClient.HelpEventArgs e)
        {
            // Opens help for the message identified by module numbers and code in the given file.
            IHelpContext helpContext = HelpManager.CreateHelpContext(e.FileName, e.MainModuleNumber, e.SubModuleNumber,
                e.MessageCode);
            helpContext.Show();
        }

        /// <summary>
        /// Reports that help is available for every message.
        /// It is called any time if a message has to be displayed 
        /// </summary>
        private static bool CheckHasHelp(int mainModuleNumber, int subModuleNumber, int messageCode, string fileName)
        {
            return true;
        }

        public static string GetMessageText(RawMessage message)
        {
            // Before initialization the message's own ToString is used. Lookup failures are
            // returned as the exception text rather than thrown, so callers always get a string.
            if (messageHandlerIsInitialized)
            {
                try
                {
                    string messageText = MessageForwarderResourceHandler.GetMessageText(message);
                    return messageText;
                }
                catch (Exception ex)
                {
                    return ex.ToString();
                }
            }
            else
            {
                return message.ToString();
            }
        }

        public static string GetMessageText(RawMessage message, string messageResourceFilePath)
        {
            try
            {
                // Reads from an explicit resource file and works without initialization; failures
                // are returned as text.
                string messageText = MessageForwarderResourceHandler.GetMessageText(message, messageResourceFilePath);
                return messageText;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        #region Message Handling with Adapters

        public static SubmittedMessageAdapter SubmitMessage(RawMessage message)
        {
            return message.ToAdapter().Submit();
        }

        public static IEnumerable<SubmittedMessageAdapter> SubmitMessages(IEnumerable<RawMessage> messages)
        {
            // Deferred iterator: each message is submitted only when the sequence is enumerated,
            // and enumerating twice submits twice.
            foreach (RawMessage currentMessage in messages)
            {
                yield return SubmitMessage(currentMessage);
            }
        }

        public static RawMessageAdapter CreateMessage(RawMessage message)
        {
            return message.ToAdapter();
        }

        public static IEnumerable<DisplayedMessageAdapter> Display(this IEnumerable<SubmittedMessageAdapter> messages)
        {
            // Also deferred: a dialog is shown for each message only as the result is enumerated.
            foreach (SubmittedMessageAdapter currentMessage in messages)
            {
                yield return currentMessage.Display();
            }
        }

        #region Convert

        public static SubmittedMessageAdapter ToAdapter(this IMessage message)
        {
            // A null message maps to a null adapter instead of throwing.
            if (message == null)
            {
                return null;
            }
            return SubmittedMessageAdapter.Create(message);
        }

        public static RawMessageAdapter ToAdapter(this RawMessage message)
        {
            if (message == null)
            {
                return null;
            }
            return RawMessageAdapter.Create(message);
        }

        #endregion

        internal static IMessage SetDefaultButton(this IMessage message, DialogResultCode button)
        {
            // Throws ArgumentException for codes without a handler equivalent.
            message.DefaultButton = button.ToHandlerCode();
            return message;
        }

        #region Convert resultCode

        private static DialogResultCode ToSDCode(this HandlerDialogResultCode resultCode)
        {
            // One-to-one mapping of result codes; any other value throws ArgumentException.
            switch (resultCode)
            {
                case HandlerDialogResultCode.Abort:
                    return Core.DialogResultCode.Abort;
                case HandlerDialogResultCode.Cancel:
                    return Core.DialogResultCode.Cancel;
                case HandlerDialogResultCode.Close:
                    return Core.DialogResultCode.Close;
                case HandlerDialogResultCode.Ignore:
                    return Core.DialogResultCode.Ignore;
                case HandlerDialogResultCode.No:
                    return Core.DialogResultCode.No;
                case HandlerDialogResultCode.None:
                    return Core.DialogResultCode.None;
                case HandlerDialogResultCode.OK:
                    return Core.DialogResultCode.OK;
                case HandlerDialogResultCode.Retry:
                    return Core.DialogResultCode.Retry;
                case HandlerDialogResultCode.Yes:
                    return Core.DialogResultCode.Yes;
                default:
                    throw new ArgumentException("unsupported resultCode");
            }
        }

        private static HandlerDialogResultCode ToHandlerCode(this DialogResultCode resultCode)
        {
            switch (resultCode)
            {
                case Core.DialogResultCode.None:
                    return HandlerDialogResultCode.None;
                case Core.DialogResultCode.OK:
                    return HandlerDialogResultCode.OK;
                case Core.DialogResultCode.Cancel:
                    return HandlerDialogResultCode.Cancel;
                case Core.DialogResultCode.Abort:
                    return HandlerDialogResultCode.Abort;
                case Core.DialogResultCode.Retry:
                    return HandlerDialogResultCode.Retry;
                case Core.DialogResultCode.Ignore:
                    return HandlerDialogResultCode.Ignore;
                case Core.DialogResultCode.Yes:
                    return HandlerDialogResultCode.Yes;
                case Core.DialogResultCode.No:
                    return HandlerDialogResultCode.No;
                case Core.DialogResultCode.Close:
                    return HandlerDialogResultCode.Close;
                default:
                    throw new ArgumentException("unsupported resultCode");
            }
        }

        #endregion

        /// <summary>
        /// Treats severities as ordered Trace &lt; Info &lt; Warning &lt; Error &lt; SevereError
        /// &lt; SystemError &lt; Question. It returns true when first is at least second. Example:
        /// first Error with second Warning gives true; first Info with second Error gives false.
        /// Any first passes a Trace threshold, and an unlisted second gives false.
        /// </summary>
        internal static bool IsEqualOrGreater(this HandlerSeverity first, Severity second)
        {
            switch (second)
            {
                case Severity.Trace:
                    return true;
                case Severity.Info:
                    return (first == HandlerSeverity.Info || first == HandlerSeverity.Warning
                            || first == HandlerSeverity.Error
                            || first == HandlerSeverity.SevereError
                            || first == HandlerSeverity.SystemError
                            || first == HandlerSeverity.Question);
                case Severity.Warning:
                    return (first == HandlerSeverity.Warning
                            || first == HandlerSeverity.Error
                            || first == HandlerSeverity.SevereError
                            || first == HandlerSeverity.SystemError
                            || first == HandlerSeverity.Question);
                case Severity.Error:
                    return (first == HandlerSeverity.Error
                            || first == HandlerSeverity.SevereError
                            || first == HandlerSeverity.SystemError
                            || first == HandlerSeverity.Question);
                case Severity.SevereError:
                    return (first == HandlerSeverity.SevereError
                            || first == HandlerSeverity.SystemError
                            || first == HandlerSeverity.Question);
                case Severity.SystemError:
                    return (first == HandlerSeverity.SystemError
                            || first == HandlerSeverity.Question);
                case Severity.Question:
                    return (first == HandlerSeverity.Question);
                default:
                    return false;
            }
        }

        internal static DialogResultCode DisplayMessageAdapter(IMessage mainMessage, string caption, bool showTopMost, bool showDetails)
        {
            // A null message shows nothing and counts as None.
            if (mainMessage == null)
            {
                return DialogResultCode.None;
            }
            // In batch mode, or without a handler, no dialog is shown and the message's default
            // button is returned as the answer.
            if (messageHandlerIsInitialized && !CommandLineManager.BatchMode)
            {
                // Temporary settings are only applied and reset when one of them is set.
                bool topMost = showTopMost || showDetails;
                // Both temporary flags are applied only if either is requested. Both are reset to
                // false after the dialog.
                if (topMost)
                {
                    prodInfo.DialogsTopMost = showTopMost;
                    prodInfo.ShowDetails = showDetails;
                }

                DialogResultCode result;
                // A message without children is passed with null as the second argument; otherwise
                // it is passed as both arguments.
                if (mainMessage.Children.Count == 0)
                {
                    result = messageHandler.DisplayMessages(mainMessage, null, caption).ToSDCode();
                }
                else
                {
                    result = messageHandler.DisplayMessages(mainMessage, mainMessage, caption).ToSDCode();
                }
                // Reset after every dialog, so setting ShowHelpButton to false affects only the
                // next display.
                prodInfo.ShowHelpButton = true;
                if (topMost)
                {
                    prodInfo.DialogsTopMost = false;
                    prodInfo.ShowDetails = false;
                }
                return result;
            }
            else
            {
                return mainMessage.DefaultButton.ToSDCode();
            }
        }
    }
    #endregion
}
