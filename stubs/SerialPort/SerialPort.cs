// Stand-in for System.IO.Ports.SerialPort, which Mono can't serve here (opening a pseudo-terminal
// fails as it sets DTR, and DataReceived is never raised on Linux): only the members that
// RS232Reader calls. Compiled into RS232 when not building on Windows; these types win over System's.
// The port is the device file that PortName names, such as one end of a socat pseudo-terminal pair.
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    public class SerialPort
    {
        FileStream stream;
        readonly StringBuilder received = new StringBuilder();

        public SerialPort()
        {
            PortName = "COM1";
            BaudRate = 9600;
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; }

        public bool IsOpen
        {
            get { return stream != null; }
        }

        /// <summary>
        /// Raised on a background thread, once for each whole line that waits to be read.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived;

        /// <summary>
        /// Opens the device file; throws an IOException, as the real port does, where there is none.
        /// </summary>
        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            stream = new FileStream(PortName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start(stream);
        }

        public void Close()
        {
            FileStream open = stream;
            stream = null;
            if (open != null)
                open.Dispose();
            lock (received)
                Monitor.PulseAll(received);
        }

        /// <summary>
        /// The next line, without its "\n"; waits for one while the port is open.
        /// </summary>
        public string ReadLine()
        {
            lock (received)
            {
                int end;
                while ((end = received.ToString().IndexOf('\n')) < 0)
                {
                    if (!IsOpen)
                        throw new InvalidOperationException("The port is closed.");
                    Monitor.Wait(received);
                }
                string line = received.ToString(0, end);
                received.Remove(0, end + 1);
                return line;
            }
        }

        void Read(object device)
        {
            byte[] buffer = new byte[256];
            try
            {
                int count;
                while ((count = ((FileStream)device).Read(buffer, 0, buffer.Length)) > 0 && stream == device)
                {
                    int lines;
                    lock (received)
                    {
                        received.Append(Encoding.ASCII.GetString(buffer, 0, count));
                        lines = received.ToString().Split('\n').Length - 1;
                        Monitor.PulseAll(received);
                    }
                    SerialDataReceivedEventHandler handler = DataReceived;
                    for (int i = 0; i < lines && handler != null && stream == device; i++)
                        handler(this, new SerialDataReceivedEventArgs());
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
