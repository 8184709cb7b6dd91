/*
 * Tests how the message browser turns link parameters into context menus and how FileHelper opens
 * files, by submitting messages through a live forwarder and driving the tree from code. Script
 * writes a shell script that appends to a log beside itself when run, and Started polls for that
 * log, so a menu click or an OpenFileOrUri call counts as proven once the log appears. ClickLink
 * finds the child node whose parameter carries the given link info, raises the tree's node-click
 * handler and returns whichever context menu became visible. Every test runs inside Gui.Forwarder,
 * so the forwarder is terminated afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Messages;
using Xunit;
using HandlerParameter = torneTec.Common.MessageHandler.IParameterListItem;

public class LinkTests
{
    /// <summary>An executable file that records each start in a log beside it.</summary>
    private static string Script(string folder)
    {
        string script = Path.Combine(folder, "run.sh");
        // The log path is the script path plus ".log", which is exactly what Started looks for.
        File.WriteAllText(script, "#!/bin/sh\necho started >> '" + script + ".log'\n");
        // WaitForExit makes sure the execute bit is set before any test tries to start the script;
        // a non-executable file is reported with error 1312 instead.
        Process.Start("chmod", "+x " + script).WaitForExit();
        return script;
    }

    private static bool Started(string script)
    {
        // Polls up to 100 times at 50 ms, about five seconds, because the started process runs on
        // its own; the result is false if the log never shows up.
        for (int i = 0; i < 100 && !File.Exists(script + ".log"); i++)
        {
            Thread.Sleep(50);
        }
        return File.Exists(script + ".log");
    }

    /// <summary>Clicks the link parameter of the newest message in the browser and returns the menu.</summary>
    private static ContextMenuStrip ClickLink(Control browserPanel, string linkInfo)
    {
        TreeView tree = Gui.Find<TreeView>(browserPanel, "MessageTreeView");
        // Only the children of root nodes are searched, that is, the parameter entries of the
        // newest messages, whose tags are parameter items.
        TreeNode node = tree.Nodes.Cast<TreeNode>().SelectMany(root => root.Nodes.Cast<TreeNode>())
            .First(n => n.Tag is HandlerParameter && ((HandlerParameter)n.Tag).LinkInfo == linkInfo);
        // OnNodeMouseClick is protected, so it is called by reflection to simulate one left click
        // at (2, 2) on the node.
        typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 2, 2) });
        // The shown menu is the visible unnamed context menu; other unnamed strips are named aside.
        List<ToolStrip> skipped = new List<ToolStrip>();
        ContextMenuStrip menu = null;
        // FindToolStrip returns the first strip with the given name; renaming each inspected strip
        // to "skipped" makes the next call return another unnamed strip, until none is left or a
        // visible context menu is found.
        for (ToolStrip found = ToolStripManager.FindToolStrip(string.Empty); found != null && menu == null;
             found = ToolStripManager.FindToolStrip(string.Empty))
        {
            menu = found.Visible ? found as ContextMenuStrip : null;
            found.Name = "skipped";
            skipped.Add(found);
        }
        // Names are reset so later calls can find these strips again; menu stays null when nothing
        // visible opened, which the test without a tag relies on.
        skipped.ForEach(strip => strip.Name = string.Empty);
        return menu;
    }

    private static List<string> Items(ContextMenuStrip menu)
    {
        // A null menu yields an empty list, so a missing menu fails as a list comparison rather
        // than with an exception.
        return menu == null ? new List<string>() : menu.Items.Cast<ToolStripItem>().Select(item => item.Name).ToList();
    }

    [Fact]
    public void UrlLinksOfferWhatThePathAllows()
    {
        // Four kinds of path: the executable script, a read-only file, the folder itself, and a
        // file under two folders that do not exist.
        string folder = TestPaths.NewFolder();
        string file = Script(folder);
        string readOnly = Path.Combine(folder, "locked.txt");
        File.WriteAllText(readOnly, "x");
        File.SetAttributes(readOnly, FileAttributes.ReadOnly);
        string missing = Path.Combine(folder, "gone", "deeper", "none.txt");
        // Batch mode is off so that the folder link's question dialog is really shown.
        using (Gui.Forwarder(batchMode: false))
        using (Form form = new Form())
        {
            Control panel = MessageForwarder.CreateMessageBrowserControl();
            form.Controls.Add(panel);
            form.Show();
            string[] paths = { file, readOnly, folder, missing };
            foreach (string path in paths)
            {
                string linkInfo = MessageForwarder.EncodeParameterLinkInfo(LinkType.URL, path);
                // A URL link is the path wrapped in url tags, unchanged.
                Assert.Equal("<url>" + path + "</url>", linkInfo);
                new ErrorMessage(path, linkInfo).Submit();
            }

            ContextMenuStrip menu = ClickLink(panel, "<url>" + file + "</url>");
            // A plain file offers Open file and Open containing folder; clicking the first must
            // start the script.
            Assert.Equal(new[] { "OpenFileToolStripMenuItem", "OpenContainingFolderToolStripMenuItem" }, Items(menu));
            menu.Items[0].PerformClick();
            Assert.True(Started(file));
            menu.Dispose();

            menu = ClickLink(panel, "<url>" + readOnly + "</url>");
            // A read-only file adds Make writable in the middle, so Items[1] is that entry and
            // clicking it clears the read-only attribute.
            Assert.Equal(new[] { "OpenFileToolStripMenuItem", "MakeWritableToolStripMenuItem", "OpenContainingFolderToolStripMenuItem" }, Items(menu));
            menu.Items[1].PerformClick();
            Assert.False(DoCheck.FileIsReadOnly(readOnly));
            menu.Dispose();

            menu = ClickLink(panel, "<url>" + folder + "</url>");
            Assert.Equal(new[] { "OpenFolderToolStripMenuItem" }, Items(menu));
            string question = null;
            // Opening a folder shows a "Found messages" question, Question(100,100,1030); the
            // handler answers No, so only the question is checked.
            List<string> captions = Gui.WhileModal(() => menu.Items[0].PerformClick(), dialog =>
            {
                question = Gui.Find<Label>(dialog, "IdentifierLabel").Text;
                Gui.Click(dialog, "NoButton");
            });
            Assert.Equal(new[] { "Found messages" }, captions);
            Assert.Equal("Question(100,100,1030)", question);
            menu.Dispose();

            menu = ClickLink(panel, "<url>" + missing + "</url>");
            // A file in missing folders still offers the containing folder, and nothing else.
            Assert.Equal(new[] { "OpenContainingFolderToolStripMenuItem" }, Items(menu));
            menu.Dispose();
        }
    }

    [Fact]
    public void LinkInfoWithoutATagSubmitsAnError()
    {
        using (Gui.Forwarder())
        {
            Control panel = MessageForwarder.CreateMessageBrowserControl();
            // Link info without a tag opens no menu and submits error 1050 quoting the text, which
            // then is the newest root message.
            new ErrorMessage("plain", "no tag").Submit();
            Assert.Null(ClickLink(panel, "no tag"));
            SubmittedMessageAdapter error = MessageBrowserTests.Roots(panel).First();
            Assert.Equal("Error(100,100,1050)", error.MessageIdentifier);
            Assert.Equal("Invalid LinkInfo for message parameter:  \"no tag\"", error.MessageText);

            // Entity tags open no menu either, and EncodeParameterLinkInfo returns an empty string
            // for the Entity type.
            new ErrorMessage("entity", "<entity>42</entity>").Submit();
            Assert.Null(ClickLink(panel, "<entity>42</entity>"));
            Assert.Equal(string.Empty, MessageForwarder.EncodeParameterLinkInfo(LinkType.Entity, "42"));
        }
    }

    [Fact]
    public void OpenFileOrUriReportsMissingFiles()
    {
        using (Gui.Forwarder())
        {
            Control panel = MessageForwarder.CreateMessageBrowserControl();
            string missing = Path.Combine(TestPaths.NewFolder(), "missing.txt");
            // A missing path and a whitespace-only path both give error 1311; roots are newest
            // first, so roots[0] is the whitespace one.
            FileHelper.OpenFileOrUri(missing);
            FileHelper.OpenFileOrUri("  ");
            List<SubmittedMessageAdapter> roots = MessageBrowserTests.Roots(panel);
            Assert.Equal("Error(100,100,1311) The file to open \"  \" could not be found.", roots[0].MessageIdentifier + " " + roots[0].MessageText);
            Assert.Equal("The file to open \"" + missing + "\" could not be found.", roots[1].MessageText);

            string existing = Path.Combine(TestPaths.NewFolder(), "there.txt");
            File.WriteAllText(existing, "not executable");
            FileHelper.OpenFileOrUri(existing);
            Assert.Equal("Error(100,100,1312)", MessageBrowserTests.Roots(panel)[0].MessageIdentifier);

            string script = Script(TestPaths.NewFolder());
            FileHelper.OpenFileOrUri(script);
            Assert.True(Started(script));
        }
    }
}
