using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using Xunit;

public class MessageBrowserTests
{
    /// <summary>The root messages the browser of the panel shows, top first.</summary>
    internal static List<SubmittedMessageAdapter> Roots(Control panel)
    {
        return Gui.Find<TreeView>(panel, "MessageTreeView").Nodes.Cast<TreeNode>()
            .Select(node => MessageForwarder.ToAdapter((IMessage)node.Tag)).ToList();
    }
}
