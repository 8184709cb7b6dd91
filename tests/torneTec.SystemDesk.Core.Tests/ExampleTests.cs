/*
 * Runs the DeskSample example under mono as a separate process and checks the lines it prints for
 * two command lines. Those lines are the parsed project, the project root, the options and the
 * warnings for unknown or valueless arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests
{
    /// <summary>Starts the example with -nogui among the arguments; returns its lines but the log file's.</summary>
    private static IEnumerable<string> Run(string arguments)
    {
        // The example's bin folder lies five levels above the test base directory.
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(root, "example", "root", "bin", "DeskSample.exe") + "\" " + arguments)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            WorkingDirectory = TestPaths.NewFolder(),
        };
        // MONO_IOMAP=all lets Mono resolve paths regardless of case and backslashes.
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        string output;
        using (Process example = Process.Start(start))
        {
            // Output is read to the end before waiting, so a full pipe cannot block the child; a
            // non-zero exit code fails the test.
            output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            Assert.Equal(0, example.ExitCode);
        }
        // Log file lines vary between runs, so they are dropped, and the fresh working directory
        // is masked with a placeholder.
        return output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
            .Where(line => !line.StartsWith("Log file: ")).Select(line => line.Replace(start.WorkingDirectory, "<working directory>"));
    }

    [Fact]
    public void TheExampleHostParsesTheCommandLineAndReportsItsMessages()
    {
        // "proj" becomes the project, -batchmode and /reset are set, -x gives Warning 1300 and a
        // trailing -file gives Warning 1310.
        Assert.Equal(new[]
        {
            "Batch mode: True",
            "Project: proj",
            "Project root: <working directory>",
            "Options: reset=True register=False unregister=False embedding=False exception filter batch mode=True",
            "Warning(100,100,1300) The command line argument \"-x\" is unknown or has no ON/OFF value.",
            "Warning(100,100,1310) The command line argument \"-file\" has no value.",
        }, Run("proj -batchmode -nogui /reset -x -file"));

        // Options are compared trimmed and in any case; -project and -file take the next argument
        // as the project, the last one wins; /batchmode is not the batch mode option.
        Assert.Equal(new[]
        {
            "Project: second",
            "Project root: <working directory>",
            "Options: reset=True register=True unregister=True embedding=True exception filter batch mode=False",
            "Warning(100,100,1300) The command line argument \"/batchmode\" is unknown or has no ON/OFF value.",
        }, Run("-nogui \" /Reset \" -project first /batchmode /register -unregister -embedding -File second"));
    }
}
