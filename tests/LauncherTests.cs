/*
 * Checks that a copy of the built launcher runs the program beside it, passes arguments through
 * unchanged and ends with that program's exit code. Launch sets up both files and runs the
 * launcher with its output captured, and each test compares the printed lines and exit code.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace NoWin.Tests
{
    public class LauncherTests
    {
        // Runs the built launcher as a user does: a copy named X-NoWin.exe starts X.exe beside it.
        static (string Output, int ExitCode) Launch(params string[] args)
        {
            string dir = Path.GetDirectoryName(typeof(LauncherTests).Assembly.Location)!;
            string launcher = Path.Combine(dir, "X-NoWin.exe");
            File.Copy(Path.Combine(dir, "NoWin"), launcher, true);
            string target = Path.Combine(dir, "X.exe");
            // The script prints the argument count, then each argument in brackets so empty ones
            // and spaces stay visible, then exits 7.
            File.WriteAllText(target, "#!/bin/sh\necho \"$#\"\nfor a in \"$@\"; do echo \"[$a]\"; done\nexit 7\n");
            File.SetUnixFileMode(target, (UnixFileMode)0b111_101_101);

            var startInfo = new ProcessStartInfo(launcher) { RedirectStandardOutput = true };
            foreach (string arg in args)
                startInfo.ArgumentList.Add(arg);
            using var process = Process.Start(startInfo)!;
            // Reading all output before waiting keeps a full pipe from blocking the child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (output, process.ExitCode);
        }

        [Fact]
        public void PassesArgumentsOnAndEndsWithTheTargetsExitCode()
        {
            // Empty arguments, embedded quotes and trailing backslashes must arrive unchanged.
            Assert.Equal(("5\n[one]\n[a b]\n[]\n[say \"hi\\\"]\n[dir\\]\n", 7), Launch("one", "a b", "", "say \"hi\\\"", "dir\\"));
        }

        [Fact]
        public void PassesNoArgumentWhenGivenNone()
        {
            Assert.Equal(("0\n", 7), Launch());
        }
    }
}
