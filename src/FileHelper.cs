using System;
using torneTec.SystemDesk.Core.Exceptions;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Security.Permissions;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core.Properties;
using System.ComponentModel;
using System.IO;
using torneTec.Common.MessageHandler;

using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Collections.Generic;



namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Class <see cref="FileHelper"/> provides some static methods that provides common methods
    /// for manipulation of files and folders
    /// </summary>
    public static class FileHelper
    {
        // Error codes from WinError.h for getting the right message
        /// <summary>
        /// To be used, not to forget
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;

        /// <summary>
        /// To be used, not to forget
        /// </summary>
        private const int ERROR_PATH_NOT_FOUND = 3;

        /// <summary>
        /// To be used, not to forget
        /// </summary>
        private const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// To be used, not to forget
        /// </summary>
        private const int ERROR_NO_FILE_ASSOCIATION = 1155;

        /// <summary>
        /// Copies the directory.
        /// </summary>
        /// <param name="src">The SRC.</param>
        /// <param name="dst">The DST.</param>
        public static void CopyDirectory(string src, string dst) 
        {
            // An empty dst throws IndexOutOfRangeException at this point.
            if (dst[dst.Length - 1] != Path.DirectorySeparatorChar)
            {
                dst += Path.DirectorySeparatorChar;
            }
            if (!Directory.Exists(dst)) 
            {
                Directory.CreateDirectory(dst);
            }

            // Entries are full paths; Directory.Exists sorts them into subfolders, which are
            // copied recursively, and files, which are overwritten.
            string[] fileOrDirectoryNames = Directory.GetFileSystemEntries(src);
            foreach (string name in fileOrDirectoryNames) 
            {
                if (Directory.Exists(name)) 
                {
                    CopyDirectory(name, dst + Path.GetFileName(name));
                }
                else 
                {
                    File.Copy(name, dst + Path.GetFileName(name), true);
                }
            }
        }

        /// <summary>
        /// Converts the absolute path to a path, which is defined relative to a \
        /// specific main path.
        /// </summary>
        /// <param name="absoluteMainPath">The starting path.</param>
        /// <param name="absolutePathToConvert">The absolute path.</param>
        /// <returns></returns>
        /// <example>ConvertToRelativePath("c:\temp\", "c:\windows\example.txt") = "../windows/example.txt"</example>
        public static string ConvertToRelativePath(string absoluteMainPath, 
                                                   string absolutePathToConvert)
        {
            // Only backslashes split the segments, so forward-slash input is treated as one
            // segment and usually gives no common prefix.
            string mainPath = absoluteMainPath.Trim('\\');
            string[] mainPathParts = mainPath.Split('\\');

            string path = absolutePathToConvert.Trim('\\');
            string[] pathParts = path.Split('\\');

            int same = 0;

            for (int i = 0; i < Math.Min(mainPathParts.Length, pathParts.Length); i++)
            {
                // Segments are compared without regard to case, which matches how Windows compares
                // paths.
                if (!mainPathParts[i].ToLower().Equals(pathParts[i].ToLower()))
                {
                    break;
                }

                same++;
            }

            // With no common first segment, as with different drives, the input is returned
            // unchanged and stays absolute.
            if (same == 0)
            {
                return absolutePathToConvert;
            }

            string relativePath = string.Empty;

            // One ".." is added for each remaining segment of the main path: from c:\a\b to
            // c:\a\c\f.txt gives "../c/f.txt".
            for (int level = same; level < mainPathParts.Length; level++)
            {
                if (level > same)
                {
                    relativePath += Path.DirectorySeparatorChar;
                }

                relativePath += "..";
            }

            //sonderfall wo welchselt auf der gleichen hierarchieebene 
            //gibt ..\\"
            // in der zielpath mit files im basepath mit dir  kann nicht gelöst werden. weil man muss einmal dir und einmal files nehmen
            if (relativePath.Length == 0)
            {
                // When the main path is a prefix of the target, the result starts with "."; c:\a
                // to c:\a\x.txt gives "./x.txt".
                relativePath = ".";
            }

            for (int level = same; level < pathParts.Length; level++)
            {
                // Target segments are joined with "/" even though the ".." parts use the platform
                // separator, so results can mix both, for example "..\../x".
                relativePath += "/";
                relativePath += pathParts[level];
            }

            return relativePath;
        }

        /// <summary>
        /// Converts the relative path to an absolute path
        /// </summary>
        /// <param name="absoluteMainPath"></param>
        /// <param name="relativePathToConvert"></param>
        /// <returns></returns>
        public static string ConvertToAbsolutePath(string absoluteMainPath,
                                                   string relativePathToConvert)
        {
            // Ensure that the main path does not end with a slash
            absoluteMainPath = absoluteMainPath.Replace("/", "\\");
            if (absoluteMainPath.EndsWith("\\"))
            {
                absoluteMainPath = absoluteMainPath.Remove(absoluteMainPath.Length - 1, 1);
            }

            // Ensure that the path to convert is relative
            relativePathToConvert = relativePathToConvert.Replace("/", "\\");
            // Only input that starts with "./" or "../" counts as relative; a bare name such as
            // "x.txt" is returned as it is.
            if (!relativePathToConvert.StartsWith("..\\") &&
                !relativePathToConvert.StartsWith(".\\"))
            {
                //no relative path
                return relativePathToConvert;
            }

            if (relativePathToConvert.StartsWith(".\\"))
            {
                relativePathToConvert = relativePathToConvert.Remove(0, 2);
            }

            // Leading ".." segments are kept in the result, not resolved, so "c:\a" with "../b"
            // becomes "c:\a\..\b".
            return absoluteMainPath +
                   Path.DirectorySeparatorChar +
                   relativePathToConvert;
        }

        /// <summary>
        /// Opens the file or uri at the specified absolute path.
        /// </summary>
        /// <param name="absolutePath">The absolute path.</param>
        /// <returns></returns>
        public static void OpenFileOrUri(string absolutePath)
        {
            // The Process.Start() method basically uses the ShellExecute Win API
            // to open the given path, which should be possible to
            // - URI, f.i. a web address or a link into the help
            // - FIF, f.i. "pdf", because of the absolute path
            // - open the associated program with the corresponding filetype in the dlg (e.g. MDX Filedlg), f.i. "MDX_fileref.mdf"
            try
            {
                if (absolutePath != null && absolutePath.Trim().Length > 0)
                {
                    // Process.Start goes through the shell, so a URL or a document opens in the
                    // program registered for it.
                    Process.Start(absolutePath)?.Dispose();
                }
                else
                {
                    // Null or blank input is reported as a missing file, without trying to start
                    // anything.
                    new FileToOpenNotFoundMessage(absolutePath).Submit().
                                                                Display();
                }
            }
            catch (Win32Exception win32Exception)
            {
                // The native codes are Win32 errors: 2 is file not found, 3 is path not found, 5
                // is access denied and 1155 is no associated program.
                if (win32Exception.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    new FileToOpenNotFoundMessage(absolutePath).Submit().
                                                                Display();
                }
                else if (win32Exception.NativeErrorCode == ERROR_PATH_NOT_FOUND)
                {
                    new FileToOpenNotFoundMessage(absolutePath).Submit().
                                                                Display();
                }
                else if (win32Exception.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    new FileAccessWasDeniedMessage(absolutePath).Submit().
                                                                Display();
                }
                else if (win32Exception.NativeErrorCode == ERROR_NO_FILE_ASSOCIATION)
                {
                    new FileToOpenHasNoAssociationMessage(absolutePath).Submit().
                                                                Display();
                }
                else
                {
                    new FileOpenFailedMessage(absolutePath).Submit().
                                                                Display();
                }
            }
            catch (Exception)
            {
                // Standard message error in any other unknown case
                new FileOpenFailedMessage(absolutePath).Submit().Display();
            }
        }
    }
}
