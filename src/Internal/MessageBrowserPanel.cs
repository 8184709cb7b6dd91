/*
 * Keeps a newest-first history of root messages and shows it in a message browser control. Toolbar
 * buttons hide errors, warnings or infos, change how many history entries are shown, refresh the
 * view, remove the newest entry and open help. The history list, display length, maximum length
 * and pending buffer are static, so all panel instances share them. Messages enter through
 * AddMessage, which switches to the UI thread, trims the oldest entries and adds the new one to
 * the browser. The browser then calls DoFilterMessage for each entry, and
 * RefreshMessageBrowserPanel rebuilds the browser contents from the history list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Common.MessageHandler.MessageClient;
using torneTec.Common.MessageResourceHandler;

using torneTec.SystemDesk.Core.Properties;

namespace torneTec.SystemDesk.Core.Internal
{
	using Severity = torneTec.Common.MessageHandler.Severity;

	public class MessageBrowserPanel : UserControl
	{
		private IMessageBrowser messageBrowser;
		
		/// <summary>
		/// Created on the first read of F1HelpContext and reused after that.
		/// </summary>
		private IHelpContext f1HelpContext = null;
		
		/// <summary>
		/// Access the help context for the F1 key when the help button is pressed or when the F1 key is
		/// pressed in the message browser.
		/// Because of our message ID system the user doesn't have to specify it on his own.
		/// The IDs are assigned automatically by setting the module number and the sub module number
		/// </summary>
		public IHelpContext F1HelpContext
		{
			get
			{
				if (f1HelpContext == null)
				{
					f1HelpContext = CoreLibrary.CreateHelpContext(CoreLibrary.MessageBrowserContextId);
				}
				return f1HelpContext;
			}
		}
		
		/// <summary>
		/// Set by DoFilterMessage for each root entry and read for the child entries that follow
		/// it, so a hidden root hides its whole subtree.
		/// </summary>
		private bool rootMessageIsVisible = false;
		/// <summary>
		/// Counts the roots this panel has added to the browser. ManageHistoryUpDown compares it
		/// with the display length to decide whether the browser must be reloaded from the history.
		/// </summary>
		private int numberOfRootMessagesInBrowser = 0;
		/// <summary>
		/// Number of newest history entries shown. ManageHistoryUpDown keeps it between 1 and
		/// historyLength, and the HistoryLength setter clamps it. Static, so it is shared by all
		/// panels.
		/// </summary>
		private static int historyDisplayLength = 10;
		/// <summary>
		/// Maximum number of root messages kept in historyList.
		/// </summary>
		private static int historyLength = 20; 

		/// <summary>
		/// Backed by the toggle button's checked state, which DoFilterMessage reads; setting it
		/// re-runs the filter over the browser.
		/// </summary>
		internal bool HideErrors
		{
			get
			{
				return this.hideErrorsToolStripButton.Checked;
			}
			set
			{
				this.hideErrorsToolStripButton.Checked = value;
				this.messageBrowser.ApplyFilter();
			}
		}

		internal bool HideWarnings
		{
			get
			{
				return this.hideWarningsToolStripButton.Checked;
			}
			set
			{
				this.hideWarningsToolStripButton.Checked = value;
				this.messageBrowser.ApplyFilter();
			}
		}

		internal bool HideInfos
		{
			get
			{
				return this.hideInfosToolStripButton.Checked;
			}
			set
			{
				this.hideInfosToolStripButton.Checked = value;
				this.messageBrowser.ApplyFilter();
			}
		}

		public int HistoryLength
		{
			get
			{
				return historyLength;
			}
			// Raising the limit adds nothing new to show, so the filter is re-run only when the
			// limit shrinks. The history list is not trimmed here; the next DoAddMessage removes
			// the surplus. For example, 20 stored entries with the limit set to 5 drop to 4 before
			// the new message is inserted, leaving 5.
			set
			{
				bool applyFilter = true;
				if (value > historyLength)
				{
					applyFilter = false;
				}
				historyLength = value;
				if (historyDisplayLength > historyLength)
				{
					historyDisplayLength = historyLength;
				}
				if (applyFilter)
				{
					this.messageBrowser.ApplyFilter();
				}
			}
		}

		/// <summary>
		/// A single static delegate instance, so RefreshMessageBrowserPanel can detach and reattach
		/// the same handler that the constructor attached.
		/// </summary>
		private static EventHandler<EventArgs> browserMessagesClearedEventHandler = new EventHandler<EventArgs>(OnBrowserMessagesCleared);

		/// <summary>
		/// Holds messages that arrive before a panel exists; the constructor replays them into the
		/// new panel and then empties it.
		/// </summary>
		private static IList<IMessage> historyBuffer = new List<IMessage>();
		public static IList<IMessage> HistoryBuffer
		{
			get
			{
				return historyBuffer;
			}
		}

		/// <summary>
		/// Shared root-message history, with the newest at index 0 and the oldest at the end.
		/// </summary>
		private static IList<IMessage> historyList = new List<IMessage>();

		public MessageBrowserPanel(IMessageHandlerAdvanced messageHandler)
		{
			InitializeComponent();

			// The handler must also implement IMessageGUIHandler, or the cast throws. The browser
			// starts empty and is filled by AddMessage and RefreshMessageBrowserPanel.
			this.messageBrowser = ((IMessageGUIHandler)messageHandler).CreateMessageBrowser(new List<IMessage>());
			this.messageBrowser.MessageControlView = MessageControlView.ShowOnlyDetailedEntries;
			this.messageBrowser.UserControl.Dock = DockStyle.Fill;
			this.messageBrowser.ShowHelpButton = true;
			this.messageBrowser.BrowserMessagesCleared += browserMessagesClearedEventHandler;
			this.messageBrowser.SetFilter(DoFilterMessage);
			this.messageBrowser.UserControl.KeyDown += this.MessageBrowserControl_KeyDown;
						
			// An increment of 0 leaves the display length unchanged but sets the up/down button
			// states and the length label.
			this.ManageHistoryUpDown(0);
			this.Dock = DockStyle.Fill;
			this.browserPanel.Controls.Add(this.messageBrowser as Control);
			// check if messages are waiting for display in the panel
			foreach (IMessage message in HistoryBuffer)
			{
				// Replays buffered messages in buffer order; each one goes through the duplicate
				// and length checks of DoAddMessage.
				this.AddMessage(message);
			}
			// empty the buffer
			HistoryBuffer.Clear();
		}

		/// <summary>
		/// Clear all messages
		/// Ignore if no messages exist
		/// </summary>
		public void ClearMessages()
		{
			if (messageBrowser != null)
			{
				this.messageBrowser.ClearMessages();
			}
		}

		/// <summary>
		/// Refresh the message browser panel.
		/// Show the messages according to the history.
		/// </summary>
		public void RefreshMessageBrowserPanel()
		{
			if (this.messageBrowser.UserControl.IsDisposed)
			{
				return;
			}
			// The cleared handler is detached during this clear; otherwise
			// OnBrowserMessagesCleared would empty historyList, which is the source for the reload
			// below.
			if (this.messageBrowser.NumberOfMessages > 0)
			{
				this.messageBrowser.BrowserMessagesCleared -= browserMessagesClearedEventHandler;
				this.messageBrowser.ClearMessages();
				this.messageBrowser.BrowserMessagesCleared += browserMessagesClearedEventHandler;
			}
			// copy to the browser
			int lastIndex = Math.Min(historyList.Count, historyDisplayLength) - 1;
			// Reloads the newest min(count, displayLength) entries, oldest first. With 15 entries
			// and a display length of 10, indices 9 down to 0 are added, so the newest message is
			// added last.
			this.numberOfRootMessagesInBrowser = 0;
			// start at the end to see the messages in the right order
			for (int i = lastIndex; i >= 0; i--)
			{
				this.messageBrowser.AddMessage(historyList[i]);
				this.numberOfRootMessagesInBrowser++;
			}
			this.messageBrowser.SetFilter(DoFilterMessage);
		}

		/// <summary>
		/// Runs when the browser reports its messages cleared. It empties the shared history and
		/// removes context messages until GetContextMessage returns null.
		/// </summary>
		private static void OnBrowserMessagesCleared(object sender, EventArgs e)
		{
			historyList.Clear();
			while (MessageForwarder.GetContextMessage() != null)
			{
				MessageForwarder.RemoveContext();
			}
		}

		private void HistoryUpClicked(object sender, EventArgs e)
		{
			this.ManageHistoryUpDown(1);
		}

		private void HistoryDownClicked(object sender, EventArgs e)
		{
			this.ManageHistoryUpDown(-1);
		}


		/// <summary>
		/// A step that would leave the range 1..HistoryLength is ignored. The browser is reloaded
		/// when the length grows past what is loaded. For example, with 10 roots loaded, stepping
		/// from 10 to 11 reloads so that the eleventh entry exists in the browser.
		/// </summary>
		private void ManageHistoryUpDown(int increment)
		{
			// increase or decrease the displayed length
			if (historyDisplayLength + increment <= this.HistoryLength
			&& historyDisplayLength + increment >= 1)
			{
				historyDisplayLength = historyDisplayLength + increment;
			}
			// set the visibility and the value of the Down-button 
			if (historyDisplayLength <= 1)
			{
				this.historyDownToolStripButton.Enabled = false;
			}
			else
			{
				this.historyDownToolStripButton.Enabled = true;
			}
			// set the visibility and the value of the Up-button 
			if (historyDisplayLength >= this.HistoryLength)
			{
				this.historyUpToolStripButton.Enabled =  false;
			}
			else
			{
				this.historyUpToolStripButton.Enabled =  true;
			}
			this.currentHistoryToolStripLabel.Text = historyDisplayLength.ToString();

			if ((increment > 0)
				&& (historyDisplayLength > numberOfRootMessagesInBrowser
				|| this.HideErrors || this.HideWarnings || this.HideInfos))
			{
				// reaload messages from the history if more messages should be displayed then
				// already have been loaded
				// OR
				// if one of the "Hide"-button was pressed it is possible that messages may be displayed again
				// because of the increased number of historical messages
				this.RefreshMessageBrowserPanel();
			}
			// apply the filter to display only messages which should be displayed
			this.messageBrowser.ApplyFilter();
		}

		private void RefreshButtonClick(object sender, EventArgs e)
		{
			this.RefreshMessageBrowserPanel();
		}

		private void HideButtonClick(object sender, EventArgs e)
		{
			this.RefreshMessageBrowserPanel();
		}

		/**
		 * Remove the most recent message from the history.
		 * Ignore if the history is empty.
		 **/
		public void ClearButtonClick(object sender, EventArgs e)
		{
			// Index 0 is the newest entry. It is removed from both the browser and the history,
			// and the loop removes context messages until none is left.
			if (historyList.Count > 0)
			{
				IList<IMessage> list = new List<IMessage>();
				list.Add(historyList[0]);
				this.messageBrowser.RemoveMessages(list);
				this.numberOfRootMessagesInBrowser = this.numberOfRootMessagesInBrowser -1;
				historyList.RemoveAt(0);
				while (MessageForwarder.GetContextMessage() != null)
				{
					MessageForwarder.RemoveContext();
				}
				// Updates the button states for the shorter history and re-runs the filter.
				this.ManageHistoryUpDown(0);
			}
		}

		private void HelpButtonClick(object sender, EventArgs e)
		{
			this.F1HelpContext.Show();
		}

		/// <summary>
		/// Answer the keydown event.
		/// F1 causes the display of the help file.
		/// </summary>
		private void MessageBrowserControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				this.F1HelpContext.Show();
			}
		}

		public void AddMessage(IMessage message)
		{
			// Messages may arrive from other threads. Invoke runs DoAddMessage on the control's UI
			// thread and blocks until it finishes.
			if (this.messageBrowser.UserControl.InvokeRequired)
			{
				this.messageBrowser.UserControl.Invoke(new AddMessageDelegate(this.DoAddMessage), message);
			}
			else
			{
				this.DoAddMessage(message);
			}
		}

		private void DoAddMessage(IMessage message)
		{
			// check double list
			if (historyList.Contains(message))
			{
				// do not add twice
				return;
			}

			// check if the history-length limit is exceeded.
			while (historyList.Count >= this.HistoryLength)
			{
				// the oldest (last) entry will be removed
				IList<IMessage> list = new List<IMessage>();
				// Trims from the end until there is room for one more. With HistoryLength 20 and
				// 20 stored entries, the single oldest entry is removed, leaving 19 before the
				// insert.
				list.Add(historyList[historyList.Count -1]);
				this.messageBrowser.RemoveMessages(list);
				this.numberOfRootMessagesInBrowser = this.numberOfRootMessagesInBrowser -1;
				historyList.RemoveAt(historyList.Count -1);
			}
			// add the message to the history list
			historyList.Insert(0, message);
			// The new root is added to the browser, and the filter is re-run so the display length
			// and hide toggles apply to it.
			this.messageBrowser.AddMessage(message);
			this.numberOfRootMessagesInBrowser = this.numberOfRootMessagesInBrowser + 1;
			this.messageBrowser.ApplyFilter();
		}

		/// <summary>
		/// Called by the browser for each entry. A root (level 0) is shown when its id is found
		/// among the first historyDisplayLength history entries. For example, with history [A, B,
		/// C] and a display length of 2, A and B are shown and C is hidden. Children are hidden
		/// along with a hidden root and otherwise by the severity toggles; roots are never hidden
		/// by severity.
		/// </summary>
		public bool DoFilterMessage(IFilterMessageData filterData)
		{
			bool show = true;
			// select all children entries of the current message (root)
			// if this root message isn't within the historical root messages
			if (filterData.Level == 0)
			{
				// If the index reaches the display length before a match, the root lies beyond the
				// window and is hidden. If the list ends first without a match, show stays true.
				int i = -1;
				foreach (IMessage message in historyList)
				{
					i++;
					if (i >= historyDisplayLength)
					{
						show = false;
						break;
					}
					if (message.Id == filterData.Id)
					{
						// if the current message is within the defined history length we continue with the
						// children tests
						break;
					}
				}
				this.rootMessageIsVisible = show;
				return show;
			}

			// in this section a message is tested which isn't a root message
			if (!rootMessageIsVisible)
			{
				// current root message isn't displayed
				// so we hide all children messages
				return false;
			}
			// Info, Verbose and None share the infos toggle; severities not listed here are always
			// shown.
			switch (filterData.Severity)
			{
				case Severity.Error:
					if (this.HideErrors)
					{
						return false;
					}
					break;
				case Severity.Warning:
					if (this.HideWarnings)
					{
						return false;
					}
					break;
				case Severity.Info:
				case Severity.Verbose:
				case Severity.None:
					if (this.HideInfos)
					{
						return false;
					}
					break;
			}
			return true;
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBrowserPanel));
			this.browserPanel = new System.Windows.Forms.Panel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.hideErrorsToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.hideWarningsToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.hideInfosToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.RefreshToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.clearToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.historyToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.historyUpToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.currentHistoryToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.historyDownToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.helpButton = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// browserPanel
			// 
			resources.ApplyResources(this.browserPanel, "browserPanel");
			this.browserPanel.Name = "browserPanel";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideErrorsToolStripButton,
            this.toolStripSeparator3,
            this.hideWarningsToolStripButton,
            this.toolStripSeparator5,
            this.hideInfosToolStripButton,
            this.toolStripSeparator1,
            this.RefreshToolStripButton,
            this.clearToolStripButton,
            this.toolStripSeparator2,
            this.historyToolStripLabel,
            this.historyUpToolStripButton,
            this.currentHistoryToolStripLabel,
            this.historyDownToolStripButton,
            this.toolStripSeparator4,
            this.helpButton});
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// hideErrorsToolStripButton
			// 
			this.hideErrorsToolStripButton.CheckOnClick = true;
			this.hideErrorsToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032800_H_16;
			resources.ApplyResources(this.hideErrorsToolStripButton, "hideErrorsToolStripButton");
			this.hideErrorsToolStripButton.Name = "hideErrorsToolStripButton";
			this.hideErrorsToolStripButton.Click += new System.EventHandler(this.HideButtonClick);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// hideWarningsToolStripButton
			// 
			this.hideWarningsToolStripButton.CheckOnClick = true;
			this.hideWarningsToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032801_H_16;
			resources.ApplyResources(this.hideWarningsToolStripButton, "hideWarningsToolStripButton");
			this.hideWarningsToolStripButton.Name = "hideWarningsToolStripButton";
			this.hideWarningsToolStripButton.Click += new System.EventHandler(this.HideButtonClick);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// hideInfosToolStripButton
			// 
			this.hideInfosToolStripButton.CheckOnClick = true;
			this.hideInfosToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032802_H_16;
			resources.ApplyResources(this.hideInfosToolStripButton, "hideInfosToolStripButton");
			this.hideInfosToolStripButton.Name = "hideInfosToolStripButton";
			this.hideInfosToolStripButton.Click += new System.EventHandler(this.HideButtonClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// RefreshToolStripButton
			// 
			this.RefreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.RefreshToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032806_16;
			resources.ApplyResources(this.RefreshToolStripButton, "RefreshToolStripButton");
			this.RefreshToolStripButton.Name = "RefreshToolStripButton";
            this.RefreshToolStripButton.Click += new System.EventHandler(this.RefreshButtonClick);
			// 
			// clearToolStripButton
			// 
			this.clearToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.clearToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032803_16;
			resources.ApplyResources(this.clearToolStripButton, "clearToolStripButton");
			this.clearToolStripButton.Name = "clearToolStripButton";
			this.clearToolStripButton.Click += new System.EventHandler(this.ClearButtonClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// historyToolStripLabel
			// 
			this.historyToolStripLabel.Name = "historyToolStripLabel";
			this.historyToolStripLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			resources.ApplyResources(this.historyToolStripLabel, "historyToolStripLabel");
            // 
			// historyUpToolStripButton
			// 
			this.historyUpToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032804_16;
			resources.ApplyResources(this.historyUpToolStripButton, "historyUpToolStripButton");
			this.historyUpToolStripButton.Margin = new System.Windows.Forms.Padding(0, 1, -4, 2);
			this.historyUpToolStripButton.Name = "historyUpToolStripButton";
            this.historyUpToolStripButton.Click += new System.EventHandler(this.HistoryUpClicked);
			// 
			// currentHistoryToolStripLabel
			// 
			this.currentHistoryToolStripLabel.Name = "currentHistoryToolStripLabel";
			this.currentHistoryToolStripLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			resources.ApplyResources(this.currentHistoryToolStripLabel, "currentHistoryToolStripLabel");
			// 
			// historyDownToolStripButton
			// 
			this.historyDownToolStripButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032805_16;
			resources.ApplyResources(this.historyDownToolStripButton, "historyDownToolStripButton");
			this.historyDownToolStripButton.Margin = new System.Windows.Forms.Padding(-4, 1, 0, 2);
			this.historyDownToolStripButton.Name = "historyDownToolStripButton";
            this.historyDownToolStripButton.Click += new System.EventHandler(this.HistoryDownClicked);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// helpButton
			// 
			this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.helpButton.Image = global::torneTec.SystemDesk.Core.Properties.Resources._030601_16;
			resources.ApplyResources(this.helpButton, "helpButton");
			this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClick);
			// 
			// MessageBrowserPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.browserPanel);
			this.Name = "MessageBrowserPanel";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Panel browserPanel;
		private System.Windows.Forms.ToolStrip toolStrip1;
		/// <summary>
		/// Its Checked state is the HideErrors flag. Clicking it toggles the flag and rebuilds the
		/// browser through HideButtonClick.
		/// </summary>
		private System.Windows.Forms.ToolStripButton hideErrorsToolStripButton;
		private System.Windows.Forms.ToolStripButton hideWarningsToolStripButton;
		private System.Windows.Forms.ToolStripButton hideInfosToolStripButton;
		private System.Windows.Forms.ToolStripButton RefreshToolStripButton;
		private System.Windows.Forms.ToolStripButton clearToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton historyUpToolStripButton;
		private System.Windows.Forms.ToolStripButton historyDownToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripLabel currentHistoryToolStripLabel;
		private System.Windows.Forms.ToolStripLabel historyToolStripLabel;
		private System.Windows.Forms.ToolStripButton helpButton;

		/// <summary>
		/// Used by AddMessage to run DoAddMessage on the UI thread.
		/// </summary>
		private delegate void AddMessageDelegate(IMessage message);

        

	}
}
