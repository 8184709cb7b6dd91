/*
 * Tests UriTools' conversions between file names and URIs. This covers decoding when a file URI is
 * turned back into a name, version-control URIs that carry a configuration as their query,
 * relative and absolute names computed against a base, and directory names given a trailing
 * backslash. Most null inputs give null, but a null base returns the name unchanged and a null
 * directory gives an empty string.
 */
using System;
using System.IO;
using torneTec.SystemDesk.Core;
using Xunit;

public class UriToolsTests
{
    [Fact]
    public void FileNamesAndUrisRoundTripWithDecoding()
    {
        // %20 is decoded to a space on the way back to a file name.
        Uri uri = UriTools.GetFileUri("/work/my%20file.txt");
        Assert.True(uri.IsAbsoluteUri && uri.IsFile);
        Assert.Equal("/work/my file.txt", UriTools.GetFileFromUri(uri));
        // A plus sign is kept literally in both directions and is not read as a space.
        Assert.Equal("file:///work/a+b.txt", UriTools.GetFileUri("/work/a+b.txt").AbsoluteUri);
        Assert.Equal("/work/a+b.txt", UriTools.GetFileFromUri(new Uri("file:///work/a+b.txt")));
        // A URI that is not a file URI comes back as its full string.
        Assert.Equal("http://example.org/a", UriTools.GetFileFromUri(new Uri("http://example.org/a")));
        Assert.Equal("sub/f.txt", UriTools.GetFileFromUri(UriTools.GetFileUri("sub/f.txt")));
        Assert.Null(UriTools.GetFileFromUri(null));
        Assert.Null(UriTools.GetFileUri(null));
    }

    [Fact]
    public void VersionControlUrisCarryTheConfigurationAsQuery()
    {
        Uri uri = UriTools.GetVersionControlFileUri("config1", "/dir/file.txt");
        Assert.Equal(UriTools.torneTecSystemDeskVCUriScheme, uri.Scheme);
        Assert.Equal("?config1", uri.Query);
        Assert.Equal("/dir/file.txt", UriTools.GetVersionControlFileFromUri(uri));
        // The path is still read from a URI whose scheme differs from the constant.
        Assert.Equal("/dir/file.txt", UriTools.GetVersionControlFileFromUri(new Uri("DSpaceSystemDeskVCUri:///dir/file.txt")));
    }

    [Fact]
    public void RelativeUrisAreMadeOnlyInsideTheBase()
    {
        Assert.Equal("sub/f.txt", UriTools.GetRelativeFileName("/base/", "/base/sub/f.txt"));
        Assert.False(UriTools.GetRelativeUri("/base/", new Uri("file:///base/f.txt")).IsAbsoluteUri);
        // A name outside the base is returned as it was, not as a ../ path.
        Assert.Equal("/other/f.txt", UriTools.GetRelativeFileName("/base/", "/other/f.txt"));
        Assert.Equal("x.txt", UriTools.GetRelativeFileName((Uri)null, "x.txt"));
        Assert.Null(UriTools.GetRelativeUri((Uri)null, (Uri)null));
    }

    [Fact]
    public void AbsoluteUrisResolveAgainstTheBase()
    {
        Assert.Equal("/base/sub/f.txt", UriTools.GetAbsoluteFileName("/base/", "sub/f.txt"));
        // Without a trailing slash, the base's last segment counts as a file, and standard URI
        // resolution replaces it: /base plus sub/f.txt gives /sub/f.txt.
        Assert.Equal("/sub/f.txt", UriTools.GetAbsoluteFileName("/base", "sub/f.txt"));
        // A rooted relative part replaces the whole base path.
        Assert.Equal("/other/f.txt", UriTools.GetAbsoluteFileName(new Uri("file:///base/"), "/other/f.txt"));
        Assert.Null(UriTools.GetAbsoluteUri((Uri)null, "f.txt"));
        Assert.Null(UriTools.GetAbsoluteFileName((Uri)null, (Uri)null));
    }

    [Fact]
    public void DirectoriesEndWithABackslash()
    {
        string folder = TestPaths.NewFolder();
        Assert.Equal(folder + @"\", UriTools.GetDirectoryWithBackSlashEnding(folder));
        // folder plus /new is kept whole, while /work/b.txt loses its last segment. Only the final
        // separator becomes a backslash.
        Assert.Equal(folder + @"/new\", UriTools.GetDirectoryWithBackSlashEnding(folder + "/new"));
        Assert.Equal(@"/work\", UriTools.GetDirectoryWithBackSlashEnding("/work/b.txt"));
        Assert.Equal(string.Empty, UriTools.GetDirectoryWithBackSlashEnding(null));
        // Replace normalizes the separators, since the name read back from the directory URI may
        // contain backslashes.
        Assert.Equal("/work/", UriTools.GetFileFromUri(UriTools.GetDirectoryUri("/work/b.txt")).Replace('\\', '/'));
        Assert.Null(UriTools.GetDirectoryUri((Uri)null));
    }
}
