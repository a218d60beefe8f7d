using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The tests share the static settings in info, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wsprlinux.Tests
{
    /// <summary>
    /// Runs one of the stand-ins of stubs/ for a test and keeps what it prints.
    /// </summary>
    class Stub : IDisposable
    {
        public string url;
        Process process;
        StringBuilder output = new StringBuilder();

        public static Stub Wsprnet()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Stub stub = new Stub("wsprnet.py spots.txt " + port);
            stub.url = "http://127.0.0.1:" + port;
            return stub;
        }

        public Stub(string args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            ProcessStartInfo psi = new ProcessStartInfo("python3", "-u " + args);
            psi.WorkingDirectory = Path.Combine(dir, "stubs");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            process = Process.Start(psi);
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            WaitFor(() => Output.Length > 0);
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }

        public void Signal(string name)
        {
            Process.Start("kill", "-" + name + " " + process.Id).WaitForExit();
        }

        public void Dispose()
        {
            // SIGTERM lets the modem stand-in remove its link; SIGCONT wakes a stopped one to do so.
            if (process.HasExited)
                return;
            Signal("TERM");
            Signal("CONT");
            process.WaitForExit();
        }
    }
}
