// Runs the built host (Example.dll, next to the tests) as a child process on a command script,
// with its own PlayerPrefs folder, and returns what it printed. One process per run keeps the
// game's static singletons apart, as Unity's domain reload does.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class HostRun
{
    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "city2017-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // environment: variables set for the child only; a null value removes one.
    public static string Run(string script, string dataFolder = null, string options = "", int timeoutSeconds = 180, params (string name, string value)[] environment)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        foreach (string option in options.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            info.ArgumentList.Add(option);
        }
        info.Environment["CITY2017_DATA_PATH"] = dataFolder ?? NewDataFolder();
        foreach (var (name, value) in environment)
        {
            if (value == null)
            {
                info.Environment.Remove(name);
            }
            else
            {
                info.Environment[name] = value;
            }
        }
        using (Process process = Process.Start(info))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            if (!process.WaitForExit(timeoutSeconds * 1000))
            {
                process.Kill(true);
                throw new TimeoutException("the host did not finish in " + timeoutSeconds + " s:\n" + output.Result);
            }
            Assert.True(process.ExitCode == 0, "the host exited with " + process.ExitCode + ":\n" + output.Result + errors.Result);
            return output.Result + errors.Result;
        }
    }

    /// <summary>Asserts that the steps stand in the output in this order.</summary>
    public static void InOrder(string output, params string[] steps)
    {
        int at = 0;
        foreach (string step in steps)
        {
            int found = output.IndexOf(step, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "missing or out of order: " + step + "\n" + output);
            at = found + step.Length;
        }
    }
}

static class TestData
{
    // In-process tests keep their PlayerPrefs in a fresh folder, never in the user's saved game.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", HostRun.NewDataFolder());
    }
}
