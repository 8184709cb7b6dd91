using System;
using System.IO;

internal static class TestPaths
{
    /// <summary>A new empty folder under the system temp folder.</summary>
    internal static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "coretests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }
}
