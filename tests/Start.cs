using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the start (example) as a player does: a fresh process each, since the scripts' statics live
/// for the whole run, fed typed commands one a line.
/// </summary>
internal static class Start
{
    public static string Play(params string[] commands) => PlayIn("en_US.UTF-8", commands);

    public static string PlayIn(string language, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        info.Environment["LANG"] = language;
        using var process = Process.Start(info);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    /// <summary>The line of what the player sees after the last command.</summary>
    public static string Seen(string output) => SeenAll(output).Last();

    /// <summary>What the player sees after each command, in order.</summary>
    public static string[] SeenAll(string output) => output.Split('\n').Where(line => line.StartsWith("state ") && !line.StartsWith("state = ")).ToArray();

    /// <summary>The output after the last command that starts with the given text.</summary>
    public static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command));
}
