/*
 * Checks FileHelper's recursive directory copy and its conversions between absolute paths and
 * paths relative to a main folder, all with Windows-style inputs.
 */
using System.IO;
using torneTec.SystemDesk.Core;
using Xunit;

public class FileHelperTests
{
    [Fact]
    public void CopyDirectoryCopiesTheTreeAndOverwritesFiles()
    {
        // The source tree is two levels deep, and the destination already holds an a.txt with
        // other content.
        string src = TestPaths.NewFolder();
        Directory.CreateDirectory(Path.Combine(src, "sub", "deeper"));
        File.WriteAllText(Path.Combine(src, "a.txt"), "a");
        File.WriteAllText(Path.Combine(src, "sub", "deeper", "b.txt"), "b");
        string dst = TestPaths.NewFolder();
        File.WriteAllText(Path.Combine(dst, "a.txt"), "old");

        FileHelper.CopyDirectory(src, dst);

        // Existing files are overwritten and nested folders are created.
        Assert.Equal("a", File.ReadAllText(Path.Combine(dst, "a.txt")));
        Assert.Equal("b", File.ReadAllText(Path.Combine(dst, "sub", "deeper", "b.txt")));
    }

    /// <summary>
    /// The comparison ignores case, a different drive leaves the path unchanged, and relative
    /// results use forward slashes.
    /// </summary>
    [Theory]
    [InlineData(@"c:\a", @"c:\a\x.txt", "./x.txt")]
    [InlineData(@"C:\A\b", @"c:\a\c\f.txt", "../c/f.txt")]
    [InlineData(@"c:\a", @"d:\a\x.txt", @"d:\a\x.txt")]
    public void ConvertToRelativePathFollowsTheExamples(string main, string path, string expected)
    {
        Assert.Equal(expected, FileHelper.ConvertToRelativePath(main, path));
    }

    [Fact]
    public void ConvertToRelativePathJoinsSeveralLevelsUpWithThePlatformSeparator()
    {
        // Going two levels up joins ".." with the platform separator, while later parts keep "/".
        Assert.Equal(".." + Path.DirectorySeparatorChar + "../x", FileHelper.ConvertToRelativePath(@"c:\a\b", @"c:\x"));
    }

    [Fact]
    public void ConvertToAbsolutePathKeepsParentSegmentsAndBareNames()
    {
        char separator = Path.DirectorySeparatorChar;
        // The trailing slash and "./" are dropped, forward slashes become backslashes and ".."
        // stays unresolved. A name without "./" or "../" comes back unchanged.
        Assert.Equal(@"c:\a" + separator + @"..\b", FileHelper.ConvertToAbsolutePath(@"c:/a/", "../b"));
        Assert.Equal(@"c:\a" + separator + @"x\y.txt", FileHelper.ConvertToAbsolutePath(@"c:\a", "./x/y.txt"));
        Assert.Equal("x.txt", FileHelper.ConvertToAbsolutePath(@"c:\a", "x.txt"));
    }
}
