using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeltaTix.Tests
{
    /// <summary>
    /// A virtual serial line of a test's own (socat), with nothing on its far end or a lens
    /// stand-in started with the given options. The shared line of stubs/with-lens.sh is
    /// LENS_PORT; LENS_STANDIN names the stand-in's exe.
    /// </summary>
    internal sealed class Line : IDisposable
    {
        public static string SharedPort => Environment.GetEnvironmentVariable("LENS_PORT")
            ?? throw new InvalidOperationException("Run the tests through stubs/with-lens.sh.");

        public readonly string Port;
        /// <summary>The line's far end, where a test may stand in for the lens itself.</summary>
        public readonly string End;
        private readonly Process socat;
        private Process lens;

        public Line(string port, params string[] lensOptions)
        {
            Port = port;
            End = "/tmp/test-end-" + Path.GetFileName(port);
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={port} pty,raw,echo=0,link={End}") { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(port) && File.Exists(End)); i++)
            {
                Thread.Sleep(100);
            }
            if (lensOptions.Length > 0)
            {
                lens = Process.Start(new ProcessStartInfo("mono", $"{Environment.GetEnvironmentVariable("LENS_STANDIN")} --port {End} {string.Join(" ", lensOptions)}")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                Assert.Equal("ready", lens.StandardOutput.ReadLine());
            }
        }

        public void StopLens()
        {
            lens.Kill();
            lens.WaitForExit();
        }

        public void Dispose()
        {
            if (lens != null && !lens.HasExited)
            {
                StopLens();
            }
            // Ended politely, so that socat removes the port's link.
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
        }
    }
}
