// Stand-in for the Windows job-object helper that ties child processes to this one, so that they
// end with it. Here the tracked processes are killed when this process exits.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Minoza.DiagnosticFoundation
{
    internal static class ChildProcessTracker
    {
        private static readonly List<Process> Processes = new List<Process>();

        static ChildProcessTracker()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => KillAll();
        }

        public static void AddProcess(Process process)
        {
            lock (Processes)
                Processes.Add(process);
        }

        private static void KillAll()
        {
            lock (Processes)
            {
                foreach (var process in Processes)
                {
                    try
                    {
                        if (!process.HasExited)
                            process.Kill();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                Processes.Clear();
            }
        }
    }
}
