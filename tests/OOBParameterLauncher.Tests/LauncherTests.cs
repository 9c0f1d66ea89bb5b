/*
 * Each test gets a fresh scratch root under the temp folder, which the constructor creates and
 * Dispose deletes with everything in it. Tool builds a runnable folder there, Run invokes the
 * launcher and returns what it printed, and ParameterFile reads back the parameters the launcher
 * wrote. The assertions check which arguments reach the tool, which stay in the file, and which
 * folder the tool runs in.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

// Runs the launcher's Main in this process, with the application-data folder (XDG_CONFIG_HOME
// under Mono) pointed at a scratch folder; the launched tool is a shell script that records its
// working folder and command line.
public class LauncherTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "oob-" + Guid.NewGuid().ToString("N"));

    public LauncherTests()
    {
        Directory.CreateDirectory(root);
        // Setting this before any run puts the launcher's parameter file under root/appdata, where
        // ParameterFile reads it; the variable is process-wide and is only replaced by the next
        // test's constructor.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "appdata"));
    }

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    private string Tool(string folder)
    {
        string dir = Path.Combine(root, folder);
        Directory.CreateDirectory(Path.Combine(dir, "data"));
        File.WriteAllText(Path.Combine(dir, "data", "resource.txt"), "resource");
        string script = Path.Combine(dir, "tool.sh");
        // The script writes "$PWD|$*" to ran.txt in its working folder, so the file lands next to
        // the script only if the launcher started it in that folder.
        File.WriteAllText(script, "#!/bin/sh\necho \"$PWD|$*\" > ran.txt\n");
        // The script must be executable before the launcher can start it, so the test waits for
        // chmod to finish.
        System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
        return script;
    }

    private string Run(params string[] args)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // The restore sits in finally, so console output goes back to normal even if Main throws.
        Console.SetOut(output);
        try
        {
            Assembly.Load("OOBParameterLauncher").EntryPoint.Invoke(null, new object[] { args });
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    private string ParameterFile()
    {
        return File.ReadAllText(Path.Combine(root, "appdata", "SimDesigner", "launchParameters.txt"));
    }

    [Fact]
    public void WritesUnconsumedParametersAndStartsTheToolInItsFolder()
    {
        string tool = Tool("app");

        Run("file=/cases/a.scx", "lang=en", "app=" + tool, "arg=first", "arg=last one", "extra");

        // Of the six arguments, app= and both arg= entries are consumed; the other three are kept
        // in their order.
        Assert.Equal("file=/cases/a.scx\nlang=en\nextra\n", ParameterFile().Replace("\r", ""));
        // Only "last one" reaches the tool, so a later arg= replaces an earlier one.
        Assert.Equal(Path.Combine(root, "app") + "|last one", File.ReadAllText(Path.Combine(root, "app", "ran.txt")).Trim());
    }

    [Fact]
    public void RelocationCopiesTheFolderAndStartsTheCopy()
    {
        string tool = Tool("app");
        string copy = Path.Combine(root, "copy");

        Run("app=" + tool, "relocateApp=" + copy, "arg=x");

        Assert.Equal("resource", File.ReadAllText(Path.Combine(copy, "data", "resource.txt")));
        Assert.Equal(copy + "|x", File.ReadAllText(Path.Combine(copy, "ran.txt")).Trim());
        // The original folder has no ran.txt, so only the copy was started.
        Assert.False(File.Exists(Path.Combine(root, "app", "ran.txt")));
    }

    [Fact]
    public void MissingAppPrintsTheErrorAndStartsNothing()
    {
        string output = Run("file=b.scx", "keep");

        Assert.Contains("ArgumentException", output);
        Assert.DoesNotContain("Waiting for SimDesigner", output);
        Assert.Equal("file=b.scx\nkeep\n", ParameterFile().Replace("\r", ""));
    }
}
