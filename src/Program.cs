using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace NoWin
{
    class Program
    {
        /// <summary>
        /// Main returns void, so the child's exit code is passed on through Environment.ExitCode.
        /// </summary>
        static void Main(string[] args)
        {
            // get current process
            Process thisProcess = Process.GetCurrentProcess();
            // get path to executable
            string path = thisProcess.MainModule.FileName;

            // drop the six characters in front of the four-character extension
            // to get the path of the wrapped executable.
            path = path.Remove(path.Length - 10, 6);

            // CreateNoWindow only takes effect when UseShellExecute is false, so both settings are
            // needed to start the program without a console.
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = path,
                CreateNoWindow = true,
                UseShellExecute = false
            };

            // With no arguments, Arguments stays empty, so the program is not handed an empty
            // quoted argument.
            if(args.Length > 0)
            {
                // pass each argument on in double quotes: "arg1" "arg2" "arg3", with each quote escaped
                // and the backslashes before a quote or the closing quote doubled.
                startInfo.Arguments = "\"" + string.Join("\" \"", args.Select(a => Regex.Replace(Regex.Replace(a, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1"))) + "\"";
            }

            var process = new Process() { StartInfo = startInfo };
            // run the process without a window.
            process.Start();
            // wait for the process to end.
            process.WaitForExit();
            // cascade exit code to invoking caller.
            Environment.ExitCode = process.ExitCode;
        }
    }
}
