using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void TheExampleHostParsesTheCommandLineAndReportsItsMessages()
    {
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
        ProcessStartInfo start = new ProcessStartInfo("mono",
            "\"" + Path.Combine(root, "example", "root", "bin", "DeskSample.exe") + "\" proj -batchmode -nogui /reset -x -file")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            WorkingDirectory = TestPaths.NewFolder(),
        };
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        string output;
        using (Process example = Process.Start(start))
        {
            output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            Assert.Equal(0, example.ExitCode);
        }
        string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("Batch mode: True", lines[0]);
        Assert.Equal("Project: proj", lines[1]);
        Assert.Equal("Project root: " + start.WorkingDirectory, lines[2]);
        Assert.Equal("Options: reset=True register=False unregister=False embedding=False exception filter batch mode=True", lines[4]);
        Assert.Equal("Warning(100,100,1300) The command line argument \"-x\" is unknown or has no ON/OFF value.", lines[5]);
        Assert.Equal("Warning(100,100,1310) The command line argument \"-file\" has no value.", lines[6]);
        Assert.Equal(7, lines.Length);
        string log = File.ReadAllText(lines[3].Substring("Log file: ".Length).Replace('\\', '/'));
        Assert.EndsWith("Command was not recognized." + Environment.NewLine, log);
        Assert.Contains("Warning(100,100,1310) Core: The command line argument \"-file\" has no value.", log);
    }
}
