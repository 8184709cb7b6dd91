using System;
using System.IO;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Converts between file paths, version control URIs and relative or absolute URIs; failures
    /// give null instead of exceptions.
    /// </summary>
    public static class UriTools
    {
        /// <summary>
        /// Scheme that marks a version control URI; it is compared case-insensitively when read
        /// back.
        /// </summary>
        public static readonly string torneTecSystemDeskVCUriScheme = "dspacesystemdeskvcuri";

        /// <summary>
        /// Decodes the input first, so "%20" turns into a space before parsing; the
        /// relative-or-absolute kind lets relative paths through, and any failure returns null.
        /// </summary>
        private static Uri InternalGetUri(string fileName)
        {
            Uri fileUri = null;

            try
            {
                // do additional URL decoding
                fileName = Uri.UnescapeDataString(fileName);

                // create file uri
                fileUri = new Uri(fileName, UriKind.RelativeOrAbsolute);
            }
            catch
            {
            }

            return fileUri;
        }

        private static Uri InternalGetUri(string scheme, string query, string fileName)
        {
            Uri vcUri = null;

            try
            {
                UriBuilder uriBuilder = new UriBuilder();
                uriBuilder.Scheme = scheme;
                uriBuilder.Host = string.Empty;
                uriBuilder.Path = fileName;
                uriBuilder.Query = query;
                vcUri = uriBuilder.Uri;
            }
            catch
            {
            }

            return vcUri;
        }

        /// <summary>
        /// Absolute URIs give LocalPath for version control and local files, and AbsoluteUri for
        /// anything else; relative URIs give their original string. Null input or failure returns
        /// null.
        /// </summary>
        private static string InternalGetFileName(Uri uri)
        {
            string fileName = null;

            if (uri != null)
            {
                try
                {
                    if (uri.IsAbsoluteUri)
                    {
                        // check for file
                        bool isFile = false;

                        try
                        {
                            // A file URI whose LocalPath is "/" is treated as not a file, and its
                            // AbsoluteUri is returned instead.
                            isFile = uri.IsFile && uri.LocalPath != "/";
                        }
                        catch
                        {
                            isFile = false;
                        }

                        // check for version control
                        bool isVCFile = false;

                        try
                        {
                            if (uri.Scheme.ToLower() == UriTools.torneTecSystemDeskVCUriScheme.ToLower())
                            {
                                isVCFile = true;
                            }
                        }
                        catch
                        {
                            isVCFile = false;
                        }

                        if (isVCFile)
                        {
                            fileName = uri.LocalPath;
                        }
                        else if (isFile)
                        {
                            fileName = uri.LocalPath;
                        }
                        else
                        {
                            fileName = uri.AbsoluteUri;
                        }
                    }
                    else
                    {
                        // A relative URI has no LocalPath, so its original text is returned.
                        fileName = uri.OriginalString;
                    }

                    // do additional URL decoding
                    fileName = Uri.UnescapeDataString(fileName);

                    // Hack: Avoid that LocalPath is the string "\".
                    if (fileName == @"\")
                    {
                        // LocalPath for a URI with no path yields "\", which becomes an empty
                        // name.
                        fileName = string.Empty;
                    }
                }
                catch
                {
                }
            }

            return fileName;
        }

        #region Root

        /// <summary>
        /// The project root always carries a trailing backslash, so relative results resolve inside
        /// the folder and not beside it.
        /// </summary>
        public static Uri ProjectRoot
        {
            get
            {
                return UriTools.GetFileUri(UriTools.GetDirectoryWithBackSlashEnding(EnvironmentManager.ProjectRoot));
            }
        }

        /// <summary>
        ///             Ensures every path string ends with a dir separator (\)
        /// </summary>
        public static string GetDirectoryWithBackSlashEnding(string path)
        {
            // Null or empty input returns an empty string, not null.
            string dir = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(path) == false)
                {
                    // check for dir
                    bool pathIsDirectory = false;

                    try
                    {
                        // first check if path is a dir itself
                        if (Directory.Exists(path))
                        {
                            pathIsDirectory = true;
                        }
                        else if (string.IsNullOrEmpty(Path.GetExtension(path)))
                        {
                            // A path that does not exist but has no extension also counts as a
                            // directory, for example "C:\work\proj" gives "C:\work\proj\".
                            pathIsDirectory = true;
                        }
                    }
                    catch
                    {
                    }

                    // then get dir (or use path)
                    if (pathIsDirectory)
                    {
                        dir = path;
                    }
                    else
                    {
                        try
                        {
                            // For "C:\a\b.txt" this gives "C:\a"; a root such as "C:\" gives null,
                            // and the EndsWith call below then throws and is swallowed, leaving
                            // dir null.
                            dir = Path.GetDirectoryName(path);
                        }
                        catch
                        {
                        }
                    }

                    // check if dir ends with dir separator (i.e. backslash)
                    if (dir.EndsWith(@"\") == false)
                    {
                        // Example: "C:\a" becomes "C:\a\".
                        dir += @"\";
                    }
                }
            }
            catch
            {
            }

            return dir;
        }

        #endregion

        #region Special

        /// <summary>
        ///     Converts a file system path to an URI.
        /// </summary>
        /// <param name="fileName">The file system path.</param>
        /// <returns>The URI for the file system path or <c>null</c>.</returns>
        public static Uri GetFileUri(string fileName)
        {
            return UriTools.InternalGetUri(fileName);
        }

        /// <summary>
        ///     Compose an URI for a version control.
        /// </summary>
        /// <param name="vcConfigurationName">The version control configuration name.</param>
        /// <param name="fileName">The file name under version control.</param>
        /// <returns>An URI for the specified configuration and property.</returns>
        public static Uri GetVersionControlFileUri(string vcConfigurationName, string fileName)
        {
            return UriTools.InternalGetUri(UriTools.torneTecSystemDeskVCUriScheme, vcConfigurationName, fileName);
        }

        /// <summary>
        ///     Converts an URI to a file system path.
        /// </summary>
        /// <param name="fileUri">The URI.</param>
        /// <returns>The file system path for the URI or <c>null</c>.</returns>
        public static string GetVersionControlFileFromUri(Uri fileUri)
        {
            return UriTools.InternalGetFileName(fileUri);
        }

        /// <summary>
        ///     Converts an URI to a file system path.
        /// </summary>
        /// <param name="fileUri">The URI.</param>
        /// <returns>The file system path for the URI or <c>null</c>.</returns>
        public static string GetFileFromUri(Uri fileUri)
        {
            return UriTools.InternalGetFileName(fileUri);
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static Uri GetRelativeUri(Uri baseUri, Uri selectedUri)
        {
            Uri relativeUri = null;

            try
            {
                // A relative result is made only when base contains the selected URI; otherwise
                // the selected URI comes back unchanged.
                if ((selectedUri != null) && selectedUri.IsAbsoluteUri
                    && (baseUri != null) && baseUri.IsBaseOf(selectedUri))
                {
                    // The relative string is run back through GetFileUri, so it is URL-decoded and
                    // parsed as a relative URI.
                    relativeUri = UriTools.GetFileUri(baseUri.MakeRelativeUri(selectedUri).ToString());
                }
            }
            catch
            {
            }

            // Covers a null argument, a relative selected URI, an unrelated base and any failure.
            if (relativeUri == null)
            {
                relativeUri = selectedUri;
            }

            return relativeUri;
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static Uri GetRelativeUri(Uri baseUri, string selectedFile)
        {
            return UriTools.GetRelativeUri(baseUri, UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static Uri GetRelativeUri(string basePath, string selectedFile)
        {
            return UriTools.GetRelativeUri(UriTools.GetFileUri(basePath), UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static Uri GetRelativeUri(string basePath, Uri selectedUri)
        {
            return UriTools.GetRelativeUri(UriTools.GetFileUri(basePath), selectedUri);
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static string GetRelativeFileName(Uri baseUri, Uri selectedUri)
        {
            string relativeFile = null;
            Uri relativeUri = UriTools.GetRelativeUri(baseUri, selectedUri);

            if (relativeUri != null)
            {
                relativeFile = UriTools.InternalGetFileName(relativeUri);
            }

            return relativeFile;
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static string GetRelativeFileName(Uri baseUri, string selectedFile)
        {
            return UriTools.GetRelativeFileName(baseUri, UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static string GetRelativeFileName(string basePath, string selectedFile)
        {
            return UriTools.GetRelativeFileName(UriTools.GetFileUri(basePath), UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Relative shortest path between both. If the selectedFile is absolute the selectedFile is returned.</returns>
        public static string GetRelativeFileName(string basePath, Uri selectedUri)
        {
            return UriTools.GetRelativeFileName(UriTools.GetFileUri(basePath), selectedUri);
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static Uri GetAbsoluteUri(Uri baseUri, Uri selectedUri)
        {
            Uri absoluteUri = null;

            try
            {
                // An absolute selected URI wins over the base; a relative one without a base gives
                // null.
                if (selectedUri != null)
                {
                    if (selectedUri.IsAbsoluteUri)
                    {
                        absoluteUri = selectedUri;
                    }
                    else
                    {
                        // combine both
                        if (baseUri != null)
                        {
                            // Resolves against the base the way a browser does, so a base without
                            // a trailing backslash loses its last segment.
                            if (Uri.TryCreate(baseUri, selectedUri, out absoluteUri) == false)
                            {
                                absoluteUri = null;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return absoluteUri;
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static Uri GetAbsoluteUri(Uri baseUri, string selectedFile)
        {
            return UriTools.GetAbsoluteUri(baseUri, UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static Uri GetAbsoluteUri(string basePath, string selectedFile)
        {
            return UriTools.GetAbsoluteUri(UriTools.GetFileUri(basePath), UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static Uri GetAbsoluteUri(string basePath, Uri selectedUri)
        {
            return UriTools.GetAbsoluteUri(UriTools.GetFileUri(basePath), selectedUri);
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static string GetAbsoluteFileName(Uri baseUri, Uri selectedUri)
        {
            string absoluteFile = null;
            Uri absoluteUri = UriTools.GetAbsoluteUri(baseUri, selectedUri);

            if (absoluteUri != null)
            {
                absoluteFile = UriTools.InternalGetFileName(absoluteUri);
            }

            return absoluteFile;
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="baseUri">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static string GetAbsoluteFileName(Uri baseUri, string selectedFile)
        {
            return UriTools.GetAbsoluteFileName(baseUri, UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedFile">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static string GetAbsoluteFileName(string basePath, string selectedFile)
        {
            // Goes through the string-base overload, which converts basePath itself.
            return UriTools.GetAbsoluteFileName(basePath, UriTools.GetFileUri(selectedFile));
        }

        /// <summary>
        ///     CombineRelativePaths of two files.
        /// </summary>
        /// <param name="basePath">The base file.</param>
        /// <param name="selectedUri">The selected file.</param>
        /// <returns>Absolute shortest path between both.</returns>
        public static string GetAbsoluteFileName(string basePath, Uri selectedUri)
        {
            return UriTools.GetAbsoluteFileName(UriTools.GetFileUri(basePath), selectedUri);
        }

        /// <summary>
        ///     Get dir of a file path.
        /// </summary>
        /// <param name="uri">The base file.</param>
        /// <returns>dir of the base file.</returns>
        public static Uri GetDirectoryUri(Uri uri)
        {
            // Uses the file path of the URI, so version control and relative URIs yield a plain
            // file URI for their directory.
            Uri dir = null;

            if (uri != null)
            {
                string fileName = UriTools.InternalGetFileName(uri);

                if (fileName != null)
                {
                    dir = UriTools.GetFileUri(UriTools.GetDirectoryWithBackSlashEnding(fileName));
                }
            }

            return dir;
        }

        /// <summary>
        ///     Get dir of a file path.
        /// </summary>
        /// <param name="path">The base file.</param>
        /// <returns>dir of the base file.</returns>
        public static Uri GetDirectoryUri(string path)
        {
            return UriTools.GetDirectoryUri(UriTools.GetFileUri(path));
        }

        #endregion
    }
}
