// Stand-in for the maker's message handler (torneTec.Common.MessageHandler.DotNetAdapter): an
// in-process handler that builds message trees, writes the log file, shows message dialogs and
// creates message browsers with Windows Forms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.MessageHandler.Exceptions;
using torneTec.Common.MessageHandler.MessageClient;
using torneTec.Common.MessageResourceHandler;
using HelpEventArgs = torneTec.Common.MessageHandler.MessageClient.HelpEventArgs;

namespace torneTec.Common.MessageHandler.DotNetAdapter
{
    public delegate bool HasHelpListenerHandler(int mainModuleNumber, int subModuleNumber, int messageCode, string fileName);

    public delegate bool FilterMessageHandler(IFilterMessageData filterData);

    public interface IProductInformation
    {
        string ProductName { get; set; }
        MessageCreateMode MessageCreationMode { get; set; }
        MessageControlView MessageControlView { get; set; }
        bool Logging { get; set; }
        bool Serialize { get; set; }
        DisplayMode DisplayMode { get; set; }
        bool DialogsTopMost { get; set; }
        bool ShowDetails { get; set; }
        bool ShowHelpButton { get; set; }
        HasHelpListenerHandler HasHelpListener { get; set; }
        event EventHandler<HelpEventArgs> HelpClick;
        event EventHandler<LinkEventArgs> LinkClick;
        void WriteProductLogHeader(string text, bool withDate, bool withSeparator);
        void WriteProductLogTerminator(string text);
    }

    public interface IMessageHandlerAdvanced
    {
        IProductInformation ProductInfo { get; }
        void InitializeInProc(int mainModuleNumber, int subModuleNumber, string moduleName, string logFilePath, string[] resourcePaths);
        void AddResourcePath(string resourcePath);
        IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat,
            ICollection<IParameterListItem> parameters, IMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName);
        DialogResultCode DisplayMessages(IMessage mainMessage, IMessage detailMessages, string caption);
        void DisplayMessageBrowserDialog(IList<IMessage> messages, string caption);
        void DestroyMessageHandler();
    }

    public interface IMessageGUIHandler
    {
        IMessageBrowser CreateMessageBrowser(IList<IMessage> messages);
    }

    public interface IMessageBrowser
    {
        UserControl UserControl { get; }
        MessageControlView MessageControlView { get; set; }
        bool ShowHelpButton { get; set; }
        int NumberOfMessages { get; }
        event EventHandler<EventArgs> BrowserMessagesCleared;
        void AddMessage(IMessage message);
        void RemoveMessages(IList<IMessage> messages);
        void ClearMessages();
        void SetFilter(FilterMessageHandler filter);
        void ApplyFilter();
    }

    public class MessageHandlerAdvanced : IMessageHandlerAdvanced, IMessageGUIHandler
    {
        private readonly ITextResourceContainer texts = TextResourceContainerFactory.Create();
        private readonly ProductInformation productInfo = new ProductInformation();

        public IProductInformation ProductInfo
        {
            get { return productInfo; }
        }

        public void InitializeInProc(int mainModuleNumber, int subModuleNumber, string moduleName, string logFilePath, string[] resourcePaths)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(logFilePath)));
                productInfo.Log = new StreamWriter(logFilePath, true) { AutoFlush = true };
            }
            catch (Exception exception)
            {
                throw new MessageServiceConnectException(exception.Message);
            }
            productInfo.ProductName = moduleName;
            foreach (string resourcePath in resourcePaths)
            {
                AddResourcePath(resourcePath);
            }
        }

        public void AddResourcePath(string resourcePath)
        {
            texts.AddResourcePath(resourcePath, SearchOption.TopDirectoryOnly);
        }

        public IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat,
            ICollection<IParameterListItem> parameters, IMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            Message message = new Message(texts, messageCode, severity, dialogFormat, parameters, parent,
                mainModuleNumber, subModuleNumber, moduleName);
            productInfo.WriteLog(string.Format("{0:s} {1} {2}: {3}", DateTime.Now, message.Identifier, moduleName,
                ProductInformation.TextOf(message)));
            if (parent != null)
            {
                productInfo.RaiseChildAdded();
            }
            return message;
        }

        public DialogResultCode DisplayMessages(IMessage mainMessage, IMessage detailMessages, string caption)
        {
            using (MessageDialog dialog = new MessageDialog(productInfo, (Message)mainMessage,
                productInfo.ShowDetails ? detailMessages : null, caption))
            {
                dialog.ShowDialog();
                return dialog.Result;
            }
        }

        public void DisplayMessageBrowserDialog(IList<IMessage> messages, string caption)
        {
            using (Form form = new Form { Text = caption, Width = 600, Height = 400 })
            {
                MessageBrowser browser = new MessageBrowser(productInfo, messages) { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                form.ShowDialog();
            }
        }

        public IMessageBrowser CreateMessageBrowser(IList<IMessage> messages)
        {
            return new MessageBrowser(productInfo, messages);
        }

        public void DestroyMessageHandler()
        {
            productInfo.Log.Dispose();
        }
    }

    internal class ProductInformation : IProductInformation
    {
        internal StreamWriter Log { get; set; }

        public string ProductName { get; set; }
        public MessageCreateMode MessageCreationMode { get; set; }
        public MessageControlView MessageControlView { get; set; }
        public bool Logging { get; set; } = true;
        public bool Serialize { get; set; }
        public DisplayMode DisplayMode { get; set; }
        public bool DialogsTopMost { get; set; }
        public bool ShowDetails { get; set; }
        public bool ShowHelpButton { get; set; } = true;
        public HasHelpListenerHandler HasHelpListener { get; set; }
        public event EventHandler<HelpEventArgs> HelpClick;
        public event EventHandler<LinkEventArgs> LinkClick;

        public void WriteProductLogHeader(string text, bool withDate, bool withSeparator)
        {
            WriteLog((withSeparator ? new string('=', 60) + Environment.NewLine : string.Empty)
                + "Product: " + ProductName + (withDate ? ", started " + DateTime.Now.ToString("s") : string.Empty)
                + (string.IsNullOrEmpty(text) ? string.Empty : Environment.NewLine + text));
        }

        public void WriteProductLogTerminator(string text)
        {
            WriteLog("Product: " + ProductName + ", terminated " + DateTime.Now.ToString("s") + Environment.NewLine + text);
        }

        internal void WriteLog(string line)
        {
            if (Logging)
            {
                lock (Log)
                {
                    Log.WriteLine(line);
                }
            }
        }

        internal static string TextOf(IMessage message)
        {
            try
            {
                return message.GetMessageText(CultureInfo.CurrentUICulture);
            }
            catch (KeyNotFoundException exception)
            {
                return exception.Message;
            }
        }

        internal bool HasHelp(IMessage message)
        {
            UniqueMessageId id = message.Data.MessageCode.UniqueMessageId;
            return ShowHelpButton && HasHelpListener != null
                && HasHelpListener(id.MainModuleNumber, id.SubModuleNumber, id.MessageCode, string.Empty);
        }

        internal void RaiseHelpClick(IMessage message)
        {
            UniqueMessageId id = message.Data.MessageCode.UniqueMessageId;
            if (HelpClick != null)
            {
                HelpClick(message, new HelpEventArgs(string.Empty, id.MainModuleNumber, id.SubModuleNumber, id.MessageCode));
            }
        }

        /// <summary>Raised when a message gets a child, so that browsers show it.</summary>
        internal event EventHandler ChildAdded;

        internal void RaiseChildAdded()
        {
            if (ChildAdded != null)
            {
                ChildAdded(this, EventArgs.Empty);
            }
        }

        internal void RaiseLinkClick(IMessage message, IParameterListItem parameter, int x, int y)
        {
            if (LinkClick != null)
            {
                LinkClick(message, new LinkEventArgs(parameter, x, y));
            }
        }
    }

    /// <summary>
    /// Modal message dialog: identifier, text, the children when details are asked, the buttons of
    /// the dialog format and, where the help listener allows it, a help button.
    /// </summary>
    internal class MessageDialog : Form
    {
        internal MessageDialog(ProductInformation productInfo, Message message, IMessage details, string caption)
        {
            Text = caption;
            Width = 520;
            Height = details == null ? 220 : 360;
            TopMost = productInfo.DialogsTopMost;
            Result = DialogResultCode.None;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            foreach (DialogResultCode code in Message.Buttons(message.DialogFormat).Reverse())
            {
                Button button = new Button { Text = code.ToString(), Name = code + "Button", Tag = code };
                button.Click += (sender, e) => { Result = (DialogResultCode)((Button)sender).Tag; Close(); };
                buttons.Controls.Add(button);
                if (code == message.DefaultButton)
                {
                    AcceptButton = button;
                    Shown += (sender, e) => button.Focus();
                }
            }
            if (productInfo.HasHelp(message))
            {
                Button help = new Button { Text = "Help", Name = "HelpButton" };
                help.Click += (sender, e) => productInfo.RaiseHelpClick(message);
                buttons.Controls.Add(help);
            }
            Controls.Add(new TextBox
            {
                Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Name = "TextBox",
                Text = ProductInformation.TextOf(message)
            });
            if (details != null)
            {
                ListBox children = new ListBox { Dock = DockStyle.Bottom, Height = 140, Name = "DetailsListBox" };
                foreach (IMessage child in details.Children)
                {
                    children.Items.Add(((Message)child).Identifier + " " + ProductInformation.TextOf(child));
                }
                Controls.Add(children);
            }
            Controls.Add(new Label { Text = message.Identifier, Dock = DockStyle.Top, Name = "IdentifierLabel" });
            Controls.Add(buttons);
        }

        internal DialogResultCode Result { get; private set; }
    }

    /// <summary>
    /// Lists root messages (the newest on top) with their children and link parameters in a tree,
    /// filtered root by root through the filter it is given.
    /// </summary>
    internal class MessageBrowser : UserControl, IMessageBrowser
    {
        private readonly ProductInformation productInfo;
        private readonly List<IMessage> roots = new List<IMessage>();
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, Name = "MessageTreeView" };
        private readonly Button helpButton = new Button { Text = "Help", Dock = DockStyle.Bottom, Name = "HelpButton", Enabled = false };
        private FilterMessageHandler filter;

        internal MessageBrowser(ProductInformation productInfo, IList<IMessage> messages)
        {
            this.productInfo = productInfo;
            roots.AddRange(messages);
            tree.NodeMouseClick += OnNodeMouseClick;
            tree.KeyDown += (sender, e) => OnKeyDown(e);
            tree.AfterSelect += (sender, e) => helpButton.Enabled = e.Node.Tag is IMessage && productInfo.HasHelp((IMessage)e.Node.Tag);
            helpButton.Click += (sender, e) => productInfo.RaiseHelpClick((IMessage)tree.SelectedNode.Tag);
            Controls.Add(tree);
            Controls.Add(helpButton);
            productInfo.ChildAdded += OnChildAdded;
            ApplyFilter();
        }

        protected override void Dispose(bool disposing)
        {
            productInfo.ChildAdded -= OnChildAdded;
            base.Dispose(disposing);
        }

        private void OnChildAdded(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ApplyFilter));
            }
            else
            {
                ApplyFilter();
            }
        }

        public event EventHandler<EventArgs> BrowserMessagesCleared;

        public UserControl UserControl
        {
            get { return this; }
        }

        public MessageControlView MessageControlView { get; set; }

        public bool ShowHelpButton
        {
            get { return helpButton.Visible; }
            set { helpButton.Visible = value; }
        }

        public int NumberOfMessages
        {
            get { return roots.Count; }
        }

        public void AddMessage(IMessage message)
        {
            roots.Insert(0, message);
            ApplyFilter();
        }

        public void RemoveMessages(IList<IMessage> messages)
        {
            roots.RemoveAll(messages.Contains);
            ApplyFilter();
        }

        public void ClearMessages()
        {
            roots.Clear();
            ApplyFilter();
            if (BrowserMessagesCleared != null)
            {
                BrowserMessagesCleared(this, EventArgs.Empty);
            }
        }

        public void SetFilter(FilterMessageHandler filter)
        {
            this.filter = filter;
            ApplyFilter();
        }

        public void ApplyFilter()
        {
            tree.Nodes.Clear();
            foreach (IMessage root in roots)
            {
                AddNode(tree.Nodes, root, 0);
            }
            tree.ExpandAll();
        }

        private void AddNode(TreeNodeCollection nodes, IMessage message, int level)
        {
            TreeNodeCollection childNodes = nodes;
            if (filter == null || filter(new FilterMessageData(message, level)))
            {
                TreeNode node = nodes.Add(((Message)message).Identifier + " " + ProductInformation.TextOf(message));
                node.Tag = message;
                foreach (IParameterListItem parameter in ((Message)message).Parameters.Where(p => !string.IsNullOrEmpty(p.LinkInfo)))
                {
                    node.Nodes.Add(new TreeNode(Convert.ToString(parameter.Value)) { Tag = parameter });
                }
                childNodes = node.Nodes;
            }
            foreach (IMessage child in message.Children)
            {
                AddNode(childNodes, child, level + 1);
            }
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            IParameterListItem parameter = e.Node.Tag as IParameterListItem;
            if (parameter != null)
            {
                System.Drawing.Point position = tree.PointToScreen(e.Location);
                productInfo.RaiseLinkClick((IMessage)e.Node.Parent.Tag, parameter, position.X, position.Y);
            }
        }

        private class FilterMessageData : IFilterMessageData
        {
            internal FilterMessageData(IMessage message, int level)
            {
                Id = message.Id;
                Level = level;
                Severity = message.Data.MessageCode.Severity;
            }

            public int Id { get; private set; }
            public int Level { get; private set; }
            public Severity Severity { get; private set; }
        }
    }
}
