// Stand-in for System.IO.Ports.SerialPort, built into the program only outside Windows.
// Mono's own port can't run Form1: setting ReceivedBytesThreshold throws, DataReceived is
// never raised, and Open fails on a pseudo-terminal. This one opens PortName as a file and
// raises DataReceived from one background reader thread. Only the members Form1 calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort : Component
    {
        FileStream stream;
        readonly List<byte> received = new List<byte>();

        public SerialPort() { }

        public SerialPort(IContainer container)
        {
            container.Add(this);
        }

        public static string[] GetPortNames()
        {
            var names = new List<string>();
            foreach (string pattern in new[] { "ttyS*", "ttyUSB*", "ttyACM*" })
            {
                names.AddRange(Directory.GetFiles("/dev", pattern));
            }
            return names.ToArray();
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }
        public int ReceivedBytesThreshold { get; set; }
        public bool RtsEnable { get; set; }
        public bool DtrEnable { get; set; }

        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get { return stream != null; }
        }

        public void Open()
        {
            stream = new FileStream(PortName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            var reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start(stream);
        }

        // Runs until the port is closed or the other end goes away.
        void ReadLoop(object state)
        {
            var source = (FileStream)state;
            var chunk = new byte[256];
            try
            {
                int count;
                while ((count = source.Read(chunk, 0, chunk.Length)) > 0)
                {
                    lock (received)
                    {
                        for (int i = 0; i < count; i++) received.Add(chunk[i]);
                    }
                    // SerialDataReceivedEventArgs has no public constructor, and Form1 never reads it.
                    DataReceived?.Invoke(this, null);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
            stream.Flush();
        }

        public int BytesToRead
        {
            get { lock (received) return received.Count; }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                count = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, count);
                received.RemoveRange(0, count);
                return count;
            }
        }

        public void Close()
        {
            if (stream == null) return;
            stream.Dispose();
            stream = null;
        }
    }
}
