using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Calbedor.Net.Tests
{
    /// <summary>
    /// Runs stubs/ControllerSimulator (the controller's stand-in) for a test class: Modbus TCP on port 502 of
    /// CALBEDOR_TEST_IP (127.0.0.1 by default; another loopback address lets two runs share the machine), and
    /// Modbus RTU on one end of a socat pty pair whose other end is <see cref="PcPort"/>.
    /// </summary>
    public class SimulatorFixture : IDisposable
    {
        public static readonly string Ip = Environment.GetEnvironmentVariable("CALBEDOR_TEST_IP") ?? "127.0.0.1";
        private readonly Process socat, simulator;

        public string PcPort { get; }

        public SimulatorFixture() : this("") { }

        /// <param name="options">more simulator options, e.g. "--module et14:5" (a subclass passes them)</param>
        protected SimulatorFixture(string options)
        {
            // The process id and a GUID fragment keep the pty links of concurrent runs apart.
            string pty = Path.Combine(Path.GetTempPath(), "calbedor-" + Process.GetCurrentProcess().Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            PcPort = pty + "-pc";
            // raw and echo=0 pass the bytes unchanged and send nothing back to the sender.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={PcPort} pty,raw,echo=0,link={pty}-sim") { UseShellExecute = false });
            // Waits up to 50 × 100 ms = 5 s for socat to create both links.
            for (int i = 0; i < 50 && !(File.Exists(PcPort) && File.Exists(pty + "-sim")); i++)
                Thread.Sleep(100);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ControllerSimulator.exe");
            // The port 502 address must match the one the tests connect to.
            simulator = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --tcp {Ip}:502 --serial {pty}-sim {options}")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Standard output is read and thrown away, so a full pipe cannot stall the simulator.
            simulator.OutputDataReceived += (s, e) => { };
            simulator.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine("simulator: " + e.Data); };
            simulator.BeginOutputReadLine();
            simulator.BeginErrorReadLine();
            // Up to 100 tries, 100 ms apart (about 10 s). A TCP connection that opens shows that
            // the simulator is listening.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient(Ip, 502))
                        return;
                }
                catch (SocketException)
                {
                }
            }
            throw new InvalidOperationException("the controller simulator did not start");
        }

        public void Dispose()
        {
            // The simulator is stopped before the pty pair it uses.
            foreach (Process p in new[] { simulator, socat })
            {
                try
                {
                    if (!p.HasExited)
                        p.Kill();
                    // A process already released throws InvalidOperationException, which is passed
                    // over.
                    p.WaitForExit(5000);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
