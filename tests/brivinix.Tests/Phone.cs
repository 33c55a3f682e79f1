/*
 * Runs the phone front end as a child dotnet process, writes all commands to its input, closes
 * that input and splits the captured output into screens. Lines and NewDataFolder help the tests
 * read and prepare runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace brivinix.Tests
{
    // Drives the phone (example/) like a user: starts the app, enters the commands and returns what the
    // screen showed: [0] the start (splash, then main menu), [i] the screen after the i-th command.
    public static class Phone
    {
        public static string[] Run(params string[] commands)
        {
            return RunIn(null, commands);
        }

        public static string[] RunIn(string dataFolder, params string[] commands)
        {
            // If the test host already runs under dotnet, that same executable is reused;
            // otherwise "dotnet" is looked up on the path.
            var host = Path.GetFileNameWithoutExtension(Environment.ProcessPath) == "dotnet" ? Environment.ProcessPath : "dotnet";
            var start = new ProcessStartInfo(host)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "brivinix.Phone.dll"));
            // Without a folder the phone chooses its own data place. Passing one lets several runs
            // share the same databases.
            if (dataFolder != null)
            {
                start.ArgumentList.Add(dataFolder);
            }
            using (var phone = Process.Start(start))
            {
                foreach (var command in commands)
                {
                    phone.StandardInput.WriteLine(command);
                }
                // Closing input lets the phone reach end of input and exit; without it, ReadToEnd
                // would wait forever.
                phone.StandardInput.Close();
                var output = phone.StandardOutput.ReadToEnd();
                phone.WaitForExit();
                // Fails on a nonzero exit code or on any output line starting with "!! ", printing
                // the whole output.
                Assert.True(phone.ExitCode == 0 && !output.Contains("\n!! "), output);
                // Each command is echoed on a new line after "> ". Prefixing "\n" and splitting on
                // "\n> " gives the start screen plus one piece per command, so two commands yield
                // three pieces.
                var screens = ("\n" + output).Split("\n> ");
                Assert.Equal(commands.Length + 1, screens.Length);
                return screens;
            }
        }

        // The lines of a screen, trimmed.
        public static string[] Lines(string screen)
        {
            return screen.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        public static string NewDataFolder()
        {
            return Directory.CreateTempSubdirectory("brivinix-test-").FullName;
        }
    }
}
