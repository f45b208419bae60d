using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A pseudo-terminal pair from socat standing in for the navigation unit: Device is the port
    /// to open, and Write sends a line from the unit's end.
    /// </summary>
    public class Pty : IDisposable
    {
        readonly Process socat;
        readonly FileStream unit;
        public readonly string Device = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public Pty()
        {
            string unitEnd = Device + "-unit";
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + Device + " pty,raw,echo=0,link=" + unitEnd);
            for (int i = 0; i < 100 && !(File.Exists(Device) && File.Exists(unitEnd)); i++)
                Thread.Sleep(50);
            unit = new FileStream(unitEnd, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        public void Write(string line)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
            unit.Write(bytes, 0, bytes.Length);
            unit.Flush();
        }

        public void Dispose()
        {
            unit.Dispose();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
