/*
 * Runs an external executable with the given arguments, blocks the calling thread until it exits
 * and returns its exit code.
 */
using System.Diagnostics;
using System.Threading;

namespace BelviLix.Plugins.Application.Models
{
    public class Win32Application
    {
        private string executable;
     
        public Win32Application(string executableFileWithPath)
        {
            executable = executableFileWithPath;
        }

        public int Run(string arguments)
        {
            // A null or empty path returns -1 without starting a process.
            if (string.IsNullOrEmpty(executable))
                return -1;


            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = arguments;
            startInfo.FileName = executable;
            startInfo.WindowStyle = ProcessWindowStyle.Normal;

            int exitCode;
            using (Process proc = Process.Start(startInfo))
            {
                // Polls every 500 ms instead of waiting on the process, so the exit can be noticed
                // up to half a second late.
                while (!proc.HasExited)
                {
                    Thread.Sleep(500);
                }
                exitCode = proc.ExitCode;
            }
            return exitCode;
        }
    }
}
