/*
 * Runs a compiled program from the test output directory as a child process through the dotnet
 * host and collects its standard output line by line. The constructor blocks until some output has
 * arrived, using Until, which polls a condition every 100 ms and fails the test after 20 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace IxdaVik.lanbeZa.Printer.Tests
{
    /// <summary>
    /// A stand-in from stubs/ run as its own process, as the README starts it, with what it writes out.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public StandIn(string name, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, name + ".dll"));
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            process = Process.Start(start);
            // Output lines arrive on another thread, so writes here and reads in Output lock the
            // same builder.
            process.OutputDataReceived += (sender, e) =>
            {
                lock (output)
                    output.AppendLine(e.Data);
            };
            process.BeginOutputReadLine();
            // Callers therefore get an instance whose process has already written something.
            Until(() => Output.Length > 0);
        }

        public string Output
        {
            get
            {
                lock (output)
                    return output.ToString();
            }
        }

        public void Dispose()
        {
            // Waiting for exit after Kill means the process is gone before the test goes on.
            process.Kill();
            process.WaitForExit();
        }

        public static void Until(Func<bool> condition)
        {
            var deadline = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Thread.Sleep(100);
            }
        }
    }
}
