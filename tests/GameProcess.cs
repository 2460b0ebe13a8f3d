using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs the built game as its own process in a working directory, feeds it typed lines and returns what it
    /// printed. The engine's singletons and the facade are static, so each run is a fresh game.
    /// </summary>
    public static class GameProcess
    {
        public static string NewWorkDir()
        {
            // A fresh directory for every run, so no run reads PlayerPrefs.txt kept by another.
            string dir = Path.Combine(Path.GetTempPath(), "jalvoLia-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Run(string lines, string workDir = null, string args = "")
        {
            var info = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = workDir ?? NewWorkDir(),
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
            foreach (var arg in args.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                info.ArgumentList.Add(arg);
            }
            // Only RunWithStatsListener points the game at a proxy; this drops one inherited from
            // the test's own environment.
            info.Environment.Remove("http_proxy");
            using (var process = Process.Start(info))
            {
                // Stderr is drained in the background before stdin is written, so neither pipe can
                // fill and block the game while stdout is read to the end.
                var error = process.StandardError.ReadToEndAsync();
                // "; " separates typed lines; the added quit ends the game so ReadToEnd returns.
                process.StandardInput.Write(lines.Replace("; ", "\n") + "\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }

        /// <summary>
        /// The last `show` block of an output.
        /// </summary>
        public static string LastScreen(string output)
        {
            int start = output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
            // Throws if the output has no screen block. The result starts with the screen marker
            // and stops before the end marker.
            int end = output.IndexOf("--- end ---", start, StringComparison.Ordinal);
            return output.Substring(start, end - start);
        }
    }
}
