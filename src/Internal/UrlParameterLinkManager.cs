/*
 * Offers file and folder actions for message parameters whose link info is a URL-type path.
 * Initialize registers one shared instance with MessageForwarder. On a link click,
 * AddContextMenuItems decodes the "<url>…</url>" text into a file, a folder and a containing
 * folder. It then adds one menu item for each of these that it resolved, plus a make-writable item
 * for read-only files. The click handlers read those fields later and open targets through the
 * shell, showing message dialogs when opening fails.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core.Special;
using torneTec.SystemDesk.Core.Properties;

namespace torneTec.SystemDesk.Core.Internal
{
    internal class UrlParameterLinkManager : IParameterLinkManager
    {
        /// <summary>
        /// The single instance; the null check in Initialize keeps it from being registered with
        /// MessageForwarder more than once.
        /// </summary>
        private static UrlParameterLinkManager self = null;
        /// <summary>
        /// Set by DecodeParameterLinkInfo and read later by the click handlers, so each handler
        /// acts on the link most recently decoded. At most one of fileInfo and folderInfo is
        /// non-null after a decode.
        /// </summary>
        private FileInfo fileInfo = null;
        private DirectoryInfo folderInfo = null;
        /// <summary>
        /// Nearest existing ancestor folder of a file or missing path; left null when the path
        /// itself is an existing folder.
        /// </summary>
        private DirectoryInfo containingFolderInfo = null;

        private UrlParameterLinkManager()
        {
        }

        public static void Initialize()
        {
            if (self == null)
            {
                self = new UrlParameterLinkManager();
                MessageForwarder.AddParameterLinkManager(self);
            }
        }

        public bool SupportsLinkType(LinkType linkType)
        {
            if (linkType == LinkType.URL)
            {
                return true;
            }

            return false;
        }

        public string EncodeParameterLinkInfo(object urlAsObject)
        {
            // A non-string argument becomes null, and concatenating null yields "<url></url>".
            // Example: "C:\data\a.txt" becomes "<url>C:\data\a.txt</url>".
            string url = urlAsObject as string;
            return "<url>" + url + "</url>";
        }

        private void DecodeParameterLinkInfo(string linkInfo)
        {
            // Example: "<url>C:\a\</url>" has length 16, so Substring(5, 16 - 10) gives "C:\a\<".
            // The opening tag is five characters and the closing one six, which leaves one "<"
            // behind; TrimEnd removes it together with trailing slashes, giving "C:\a".
            int tagLength = "<url>".Length;
            string path = linkInfo.Substring(tagLength, linkInfo.Length - 2*tagLength);
            path = path.TrimEnd('\\', '/', '<');
            // Cleared before each decode so results of the previous link cannot carry over into
            // this menu.
            fileInfo = null;
            folderInfo = null;
            containingFolderInfo = null;
            // If the path is neither an existing folder nor an existing file, both stay null and
            // only the containing-folder item can be offered.
            if (Directory.Exists(path))
            {
                folderInfo = new DirectoryInfo(path);
            }
            else if (File.Exists(path))
            {
                fileInfo = new FileInfo(path);
            }

            // Walks up from the path's parent until a folder exists. Example: for "C:\a\b\c.txt"
            // where only C:\a exists, the result is C:\a. It ends as null when no ancestor exists.
            if (folderInfo == null)
            {
                containingFolderInfo = new FileInfo(path).Directory;
                while (containingFolderInfo != null && !containingFolderInfo.Exists)
                {
                    containingFolderInfo = containingFolderInfo.Parent;
                }
            }
        }

        public void AddContextMenuItems(torneTec.Common.MessageHandler.IMessage message, IParameterListItem parameter,
            ContextMenuStrip contextMenuStrip)
        {
            // Decoding must run first because every condition below reads the fields it sets.
            // Items are added in a fixed order: open file, make writable, open folder, open
            // containing folder.
            DecodeParameterLinkInfo(parameter.LinkInfo);

            if (fileInfo != null)
            {
                ToolStripMenuItem openFileMenuItem = new ToolStripMenuItem();
                openFileMenuItem.Name = "OpenFileToolStripMenuItem";
                openFileMenuItem.Text = Resources.OpenFileCaption;
                openFileMenuItem.Click += OpenFileMenuItemClick;
                contextMenuStrip.Items.Add(openFileMenuItem);
            }

            // Only offered for read-only files; the state is re-checked at click time.
            if (fileInfo != null && fileInfo.IsReadOnly)
            {
                ToolStripMenuItem makeWritableMenuItem = new ToolStripMenuItem();
                makeWritableMenuItem.Name = "MakeWritableToolStripMenuItem";
                makeWritableMenuItem.Text = Resources.MakeWritableCaption;
                makeWritableMenuItem.Click += MakeWritableMenuItemClick;
                contextMenuStrip.Items.Add(makeWritableMenuItem);
            }

            if (folderInfo != null)
            {
                ToolStripMenuItem openFolderMenuItem = new ToolStripMenuItem();
                openFolderMenuItem.Name = "OpenFolderToolStripMenuItem";
                openFolderMenuItem.Text = Resources.OpenFolderCaption;
                openFolderMenuItem.Click += OpenFolderMenuItemClick;
                contextMenuStrip.Items.Add(openFolderMenuItem);
            }

            if (containingFolderInfo != null)
            {
                ToolStripMenuItem openContainingFolderMenuItem = new ToolStripMenuItem();
                openContainingFolderMenuItem.Name = "OpenContainingFolderToolStripMenuItem";
                openContainingFolderMenuItem.Text = Resources.OpenContainingFolderCaption;
                openContainingFolderMenuItem.Click += OpenContainingFolderMenuItemClick;
                contextMenuStrip.Items.Add(openContainingFolderMenuItem);
            }
        }

        public void OpenFileMenuItemClick(object sender, System.EventArgs e)
        {
            // Refresh re-reads the file state, since the file may have been deleted after the menu
            // was built; in that case nothing happens.
            fileInfo.Refresh();
            if (fileInfo.Exists)
            {
                Open(fileInfo.FullName);
            }
        }

        public void MakeWritableMenuItemClick(object sender, System.EventArgs e)
        {
            fileInfo.Refresh();
            if (fileInfo.Exists && fileInfo.IsReadOnly)
            {
                try
                {
                    // Clears only the ReadOnly bit and keeps every other attribute. A failure such
                    // as access denied is reported in an OK error dialog.
                    fileInfo.Attributes &= ~FileAttributes.ReadOnly;
                }
                catch (System.Exception ex)
                {
                    RawMessage errorMessage = new ErrorMessage(DialogFormat.OK, ex.Message);
                    errorMessage.Submit().Display();
                }
            }
        }

        public void OpenFolderMenuItemClick(object sender, System.EventArgs e)
        {
            if (folderInfo.Exists)
            {
                Open(folderInfo.FullName);
            }
        }

        public void OpenContainingFolderMenuItemClick(object sender, System.EventArgs e)
        {
            if (containingFolderInfo.Exists)
            {
                try
                {
                    // The folder path is opened through the shell. Any failure is swallowed here
                    // without a message, unlike in Open.
                    Process.Start(containingFolderInfo.FullName)?.Dispose();
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Starts the file or folder with its shell-associated application and turns failures into
        /// user dialogs.
        /// </summary>
        private void Open(string name)
        {
            try
            {
                Process.Start(name)?.Dispose();
            }
            catch (Win32Exception)
            {
                // Process.Start raises Win32Exception when the shell cannot start the target, such
                // as a file type with no associated application. The user is asked whether to
                // choose one; Yes starts the Windows "Open With" dialog through rundll32. The
                // format arguments are the name and a line break.
                RawMessage questionMessage = new QuestionMessage(DialogFormat.YesNo,
                    string.Format(Resources.NoAssociatedApplicationText, name, "\r\n"));
                DialogResultCode result = questionMessage.Submit().Display().DialogResult;
                if (result == DialogResultCode.Yes)
                {
                    Process process = new Process();
                    process.StartInfo.FileName = "rundll32.exe";
                    process.StartInfo.Arguments = "shell32.dll,OpenAs_RunDLL " + name;
                    process.Start();
                    process.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure is shown with the name, a line break and the exception text.
                RawMessage errorMessage = new ErrorMessage(DialogFormat.OK,
                    string.Format(Resources.OpeningFailedText, name, "\r\n", ex.Message));
                errorMessage.Submit().Display();
            }
        }
    }
}
