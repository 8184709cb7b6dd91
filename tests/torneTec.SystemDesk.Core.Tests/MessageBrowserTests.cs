/*
 * Tests the message browser panel: which root messages it shows, the history length buttons, the
 * severity hide buttons, clearing, help and the browser dialog. Roots, RootTexts and ChildTexts
 * read the panel's MessageTreeView directly and map root node tags back to adapters with
 * MessageForwarder.ToAdapter, so each assertion reflects what the tree holds at that moment, top
 * node first. Button looks items up by name in the panel's toolStrip1. Static browser state such
 * as HistoryBuffer and the history length outlives a panel, so the tests that change it restore it
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Internal;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Messages;
using Xunit;

public class MessageBrowserTests
{
    /// <summary>The root messages the browser of the panel shows, top first.</summary>
    internal static List<SubmittedMessageAdapter> Roots(Control panel)
    {
        // Every root node tag is cast to IMessage; a root node with any other tag makes this
        // throw.
        return Nodes(panel).Select(node => MessageForwarder.ToAdapter((IMessage)node.Tag)).ToList();
    }

    private static List<TreeNode> Nodes(Control panel)
    {
        return Gui.Find<TreeView>(panel, "MessageTreeView").Nodes.Cast<TreeNode>().ToList();
    }

    private static List<string> RootTexts(Control panel)
    {
        return Roots(panel).Select(root => root.MessageText).ToList();
    }

    private static List<string> ChildTexts(Control panel)
    {
        // Only direct children of the roots, as their displayed text; callers strip the prefix
        // before the first space with Text.
        return Nodes(panel).SelectMany(node => node.Nodes.Cast<TreeNode>()).Select(node => node.Text).ToList();
    }

    private static ToolStripItem Button(Control panel, string name)
    {
        return Gui.Find<ToolStrip>(panel, "toolStrip1").Items[name];
    }

    [Fact]
    public void TheBrowserShowsRootMessagesNewestFirstAndOnlyOnce()
    {
        using (Gui.Forwarder())
        {
            // Submitted before the panel exists, yet the new panel shows it while HistoryBuffer is
            // asserted empty.
            new InfoMessage("before the panel").Submit();
            using (MessageBrowserPanel panel = (MessageBrowserPanel)MessageForwarder.CreateMessageBrowserControl())
            {
                Assert.Empty(MessageBrowserPanel.HistoryBuffer);
                Assert.Equal("before the panel", RootTexts(panel)[0]);
                SubmittedMessageAdapter first = new InfoMessage("first").Submit();
                new InfoMessage("second").Submit();
                // Making "first" the root context and removing it again must not add a second
                // "first" root; the order stays newest first.
                first.SetAsRootContext();
                MessageForwarder.RemoveContext();
                Assert.Equal(new[] { "second", "first", "before the panel" }, RootTexts(panel).Take(3));
                Assert.Equal(1, RootTexts(panel).Count(text => text == "first"));
            }
        }
    }

    [Fact]
    public void HistoryIsCappedAndItsShownLengthMovesBetweenOneAndTheCap()
    {
        using (Gui.Forwarder())
        using (MessageBrowserPanel panel = (MessageBrowserPanel)MessageForwarder.CreateMessageBrowserControl())
        {
            // The setting is saved and restored in finally, together with button clicks, so later
            // tests see the original length.
            int historyLength = panel.HistoryLength;
            try
            {
                panel.HistoryLength = 3;
                for (int i = 1; i <= 5; i++)
                {
                    new InfoMessage("message " + i).Submit();
                }
                ToolStripItem up = Button(panel, "historyUpToolStripButton");
                ToolStripItem down = Button(panel, "historyDownToolStripButton");
                ToolStripItem shown = Button(panel, "currentHistoryToolStripLabel");
                // With a cap of 3 and five messages only the newest three are kept, newest first.
                Assert.Equal(new[] { "message 5", "message 4", "message 3" }, RootTexts(panel));
                // Each Down click shows one root fewer: 3 to 2 to 1; at 1 Down is disabled and a
                // further click stays at 1, while two Up clicks reach 3 where Up is disabled.
                down.PerformClick();
                Assert.Equal("2", shown.Text);
                Assert.Equal(new[] { "message 5", "message 4" }, RootTexts(panel));
                down.PerformClick();
                Assert.Equal("1", shown.Text);
                Assert.False(down.Enabled);
                Assert.True(up.Enabled);
                down.PerformClick();
                Assert.Equal("1", shown.Text);
                up.PerformClick();
                up.PerformClick();
                Assert.Equal("3", shown.Text);
                Assert.False(up.Enabled);
                Assert.True(down.Enabled);
                down.PerformClick();
                // Refresh keeps the shown length of 2 chosen by the last Down click.
                panel.RefreshMessageBrowserPanel();
                Assert.Equal(new[] { "message 5", "message 4" }, RootTexts(panel));

                // After Clear the tree shows only message 4; Refresh then shows message 4 and 3,
                // two entries again, so the shown length still applies.
                Button(panel, "clearToolStripButton").PerformClick();
                Assert.Equal(new[] { "message 4" }, RootTexts(panel));
                Button(panel, "RefreshToolStripButton").PerformClick();
                Assert.Equal(new[] { "message 4", "message 3" }, RootTexts(panel));
            }
            finally
            {
                panel.HistoryLength = historyLength;
                // Down clicks bring the shown length to 1, then nine Up clicks raise it again
                // towards the restored cap.
                for (int i = 0; i < historyLength; i++)
                {
                    Button(panel, "historyDownToolStripButton").PerformClick();
                }
                for (int i = 1; i < 10; i++)
                {
                    Button(panel, "historyUpToolStripButton").PerformClick();
                }
            }
        }
    }

    [Fact]
    public void HideButtonsFilterTheChildEntries()
    {
        using (Gui.Forwarder())
        using (MessageBrowserPanel panel = (MessageBrowserPanel)MessageForwarder.CreateMessageBrowserControl())
        {
            InfoMessage root = new InfoMessage("root");
            root.AddChild(new ErrorMessage("an error"));
            root.AddChild(new WarningMessage("a warning"));
            root.AddChild(new InfoMessage("an info"));
            root.AddChild(new SevereErrorMessage("a severe error"));
            root.Submit();
            // Node texts begin with a prefix up to the first space, which Text strips; children
            // appear in AddChild order.
            Assert.Equal(new[] { "an error", "a warning", "an info", "a severe error" }, ChildTexts(panel).Select(Text));
            // Each hide button toggles one severity: hiding errors keeps the severe error, and
            // pressing all three buttons again brings back all four children.
            Button(panel, "hideErrorsToolStripButton").PerformClick();
            Assert.Equal(new[] { "a warning", "an info", "a severe error" }, ChildTexts(panel).Select(Text));
            Button(panel, "hideWarningsToolStripButton").PerformClick();
            Button(panel, "hideInfosToolStripButton").PerformClick();
            Assert.Equal(new[] { "a severe error" }, ChildTexts(panel).Select(Text));
            Button(panel, "hideErrorsToolStripButton").PerformClick();
            Button(panel, "hideWarningsToolStripButton").PerformClick();
            Button(panel, "hideInfosToolStripButton").PerformClick();
            Assert.Equal(4, ChildTexts(panel).Count);
        }
    }

    private static string Text(string nodeText)
    {
        // Without a space IndexOf returns -1, so the whole text is returned.
        return nodeText.Substring(nodeText.IndexOf(' ') + 1);
    }

    [Fact]
    public void ClearMessagesEmptiesTheHistoryAndTheContext()
    {
        using (Gui.Forwarder())
        using (MessageBrowserPanel panel = (MessageBrowserPanel)MessageForwarder.CreateMessageBrowserControl())
        {
            new InfoMessage("gone").Submit();
            MessageForwarder.CreateRootContextMessage();
            // ClearMessages empties both the tree and the context; a refresh keeps it empty until
            // a new message is submitted.
            MessageForwarder.ClearMessages();
            Assert.Empty(RootTexts(panel));
            Assert.Null(MessageForwarder.GetContextMessage());
            MessageForwarder.RefreshMessageBrowser();
            Assert.Empty(RootTexts(panel));
            new InfoMessage("new").Submit();
            MessageForwarder.RefreshMessageBrowser();
            Assert.Equal(new[] { "new" }, RootTexts(panel));
        }
    }

    [Fact]
    public void TheHelpButtonAndF1ShowTheBrowserHelp()
    {
        // HelpFolder removes the reference document, so both the help button and F1 report "Cannot
        // Open Help File".
        string reference = Path.Combine(Gui.HelpFolder, "SystemDesk4xReference.chm");
        using (Gui.Forwarder())
        using (Form form = new Form())
        {
            MessageBrowserPanel panel = (MessageBrowserPanel)MessageForwarder.CreateMessageBrowserControl();
            form.Controls.Add(panel);
            form.Show();
            List<string> captions = Gui.WhileModal(() => Button(panel, "helpButton").PerformClick(), box => box.Close());
            Assert.Equal(new[] { "Cannot Open Help File" }, captions);
            TreeView tree = Gui.Find<TreeView>(panel, "MessageTreeView");
            // OnKeyDown is protected, so F1 is delivered by reflection to the tree.
            captions = Gui.WhileModal(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new KeyEventArgs(Keys.F1) }), box => box.Close());
            Assert.Equal(new[] { "Cannot Open Help File" }, captions);

            // Once the reference file exists, no modal box is captured while the help button is
            // clicked; the file is removed afterwards.
            File.WriteAllText(reference, "help");
            captions = Gui.WhileModal(() => Button(panel, "helpButton").PerformClick(), box => box.Close());
            Assert.Empty(captions);
            File.Delete(reference);
        }
    }

    [Fact]
    public void TheBrowserDialogListsTheBufferedMessages()
    {
        using (Gui.Forwarder())
        {
            // A panel is created and disposed before the message is submitted; the dialog still
            // lists the buffered message.
            MessageForwarder.CreateMessageBrowserControl().Dispose();
            new ErrorMessage("buffered").Submit();
            List<string> texts = null;
            List<string> captions = Gui.WhileModal(MessageForwarder.ShowMessageBrowserDialog, dialog =>
            {
                texts = RootTexts(dialog);
                dialog.Close();
            });
            Assert.Equal(new[] { "Message Browser" }, captions);
            Assert.Equal("buffered", texts.First());
            // The buffer is cleared so the first browser test, which expects an empty
            // HistoryBuffer, is not affected.
            MessageBrowserPanel.HistoryBuffer.Clear();
        }
    }
}
