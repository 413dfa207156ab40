using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Starts the built host as a user does: its own prefs file and seed, commands on standard input.</summary>
public static class HostRun
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());

    /// <summary>What the host printed, cut at each command it echoes: [0] before the first command, [1] the first command's, ...</summary>
    public static string[] Run(string input, int seed = 1, string prefs = null)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        psi.Environment["PLAYERPREFS_FILE"] = prefs ?? NewPrefs();
        psi.Environment["GAME_SEED"] = seed.ToString();
        using var p = Process.Start(psi);
        p.StandardInput.Write(input);
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return ("\n" + output).Split("\n> ").ToArray();
    }

    /// <summary>The start of every run that plays: the menu, Play, and a touch for the how-to.</summary>
    public const string Play = "wait 2\nclick Play\nwait 1\ntouch 0.1\n";
}
