// Device stand-in: plays a WIRC, WINP, WISG or WIRM radio device on a pseudo-terminal, where no device is.
// It is not the device: it answers the program's frames from parameter values held in memory, writes a
// line of text for each write that it applies, and sends radio test frames once its protocol version is read.
// Start: mono DeviceStandIn.exe [path] [--serial n] [--product n] [--firmware n] [--protocol n]; Ctrl+C or SIGTERM ends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;

namespace DeviceStandIn
{
    public class Device : IDisposable
    {
        private const byte DLE = 0x10;
        private const byte STX = 0x02;
        private const byte ETX = 0x03;

        private readonly Dictionary<byte, byte[]> parameters = new Dictionary<byte, byte[]>();
        private readonly List<byte> frame = new List<byte>();
        private readonly object writeLock = new object();
        private readonly string path;
        private readonly int master;
        private readonly int slave;
        private readonly Thread reader;
        private readonly Timer radioTest;
        private volatile bool running = true;
        private int state;
        private byte sum1;
        private ushort radioTestCounter;
        private readonly byte radioLevel = 0xC8;

        public int AcksReceived { get; private set; }

        public Device(string path, uint serialNumber = 1234, byte product = 0x02, byte firmVersion = 0x10, byte protocolVersion = 1)
        {
            byte[] sn = BitConverter.GetBytes(serialNumber);
            parameters[0x01] = new byte[] { protocolVersion };
            // serial number, product, model, hardware version, firmware version, firmware revision
            parameters[0x02] = new byte[] { sn[0], sn[1], sn[2], sn[3], product, 0x01, 0x02, firmVersion, 0x03 };
            parameters[0x04] = new byte[] { 0x03, 80 };     // power on, USB power; state of charge
            parameters[0x05] = new byte[] { 0x00, 0xFB };   // Europe, frequency offset -5
            parameters[0x0A] = new byte[] { 0xF4, 0x01 };   // input lock time 500
            parameters[0x0B] = new byte[] { 0x01 };         // buzzer on
            parameters[0x0C] = new byte[] { 0x03 };         // radio group
            parameters[0x0D] = new byte[] { 0x00 };         // radio control
            parameters[0x0E] = new byte[] { 0x14 };         // minimum pulse length
            parameters[0x10] = new byte[] { 0, 0, 0, 0 };   // relay devices' serial numbers
            parameters[0x11] = new byte[] { 0x01, 0x1E };   // power sequence, auto-off time

            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                throw new IOException("No pseudo-terminal");
            }
            string name = Marshal.PtrToStringAnsi(ptsname(master));
            slave = open(name, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[64];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            this.path = path;
            unlink(path);
            if (symlink(name, path) != 0)
            {
                throw new IOException("Can't link " + path);
            }
            radioTest = new Timer(SendRadioTest);
            reader = new Thread(Read) { IsBackground = true };
            reader.Start();
        }

        public static void Main(string[] args)
        {
            string path = "/tmp/ttyWIRC0";
            uint serialNumber = 1234;
            uint product = 0x02, firmVersion = 0x10, protocolVersion = 1;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--serial": serialNumber = Number(args[++i]); break;
                    case "--product": product = Number(args[++i]); break;
                    case "--firmware": firmVersion = Number(args[++i]); break;
                    case "--protocol": protocolVersion = Number(args[++i]); break;
                    default: path = args[i]; break;
                }
            }
            using (new Device(path, serialNumber, (byte)product, (byte)firmVersion, (byte)protocolVersion))
            {
                Console.WriteLine("Device stand-in on " + path + ", Ctrl+C ends it");
                UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) });
            }
        }

        private static uint Number(string text)
        {
            return text.StartsWith("0x") ? Convert.ToUInt32(text, 16) : uint.Parse(text);
        }

        public void Dispose()
        {
            running = false;
            radioTest.Dispose();
            reader.Join();
            close(slave);
            close(master);
            unlink(path);
        }

        public void Send(byte seq, byte flags, params byte[] data)
        {
            List<byte> content = new List<byte> { seq, flags };
            content.AddRange(data);
            List<byte> bytes = new List<byte> { DLE, STX };
            foreach (byte b in content)
            {
                bytes.Add(b);
                if (b == DLE)
                {
                    bytes.Add(DLE);
                }
            }
            int sums = Sums(content);
            bytes.AddRange(new byte[] { DLE, ETX, (byte)(sums >> 8), (byte)sums });
            WriteRaw(bytes.ToArray());
        }

        public void WriteRaw(byte[] bytes)
        {
            lock (writeLock)
            {
                write(master, bytes, bytes.Length);
            }
        }

        // sum0 (low byte): sum of the bytes; sum1 (high byte): sum of the running sum0 values
        private static int Sums(List<byte> bytes)
        {
            byte sum0 = 0, sum1 = 0;
            foreach (byte b in bytes)
            {
                sum0 += b;
                sum1 += sum0;
            }
            return (sum1 << 8) | sum0;
        }

        private void Read()
        {
            PollFd pollFd = new PollFd { fd = master, events = POLLIN };
            byte[] buffer = new byte[256];
            while (running)
            {
                if (poll(ref pollFd, 1, 50) > 0)
                {
                    int count = read(master, buffer, buffer.Length);
                    for (int i = 0; i < count; i++)
                    {
                        Parse(buffer[i]);
                    }
                }
            }
        }

        private void Parse(byte b)
        {
            switch (state)
            {
                case 0:
                    state = b == DLE ? 1 : 0;
                    break;
                case 1:
                    frame.Clear();
                    state = b == STX ? 2 : 0;
                    break;
                case 2:
                    if (b == DLE)
                    {
                        state = 3;
                    }
                    else
                    {
                        frame.Add(b);
                    }
                    break;
                case 3:
                    if (b == DLE)
                    {
                        frame.Add(b);
                        state = 2;
                    }
                    else
                    {
                        state = b == ETX ? 4 : 0;
                    }
                    break;
                case 4:
                    sum1 = b;
                    state = 5;
                    break;
                case 5:
                    state = 0;
                    if (frame.Count >= 2 && Sums(frame) == ((sum1 << 8) | b))
                    {
                        Receive(frame[0], frame[1], frame.GetRange(2, frame.Count - 2).ToArray());
                    }
                    break;
            }
        }

        private void Receive(byte seq, byte flags, byte[] data)
        {
            if ((flags & 0x10) != 0)
            {
                AcksReceived++;
                return;
            }
            byte[] reply = new byte[0];
            byte[] value;
            if (data.Length >= 2 && data[0] == 0x02 && parameters.ContainsKey(data[1]))
            {
                value = new byte[data.Length - 2];
                Array.Copy(data, 2, value, 0, value.Length);
                parameters[data[1]] = value;
                byte[] line = Encoding.ASCII.GetBytes(string.Format("param {0:X2} = {1}\r\n", data[1], BitConverter.ToString(value)));
                WriteRaw(line);
            }
            else if (data.Length >= 2 && data[0] == 0x03 && parameters.TryGetValue(data[1], out value))
            {
                reply = new byte[value.Length + 2];
                reply[0] = 0x04;
                reply[1] = data[1];
                value.CopyTo(reply, 2);
                if (data[1] == 0x01)
                {
                    radioTest.Change(1000, 1000);
                }
            }
            if ((flags & 0x01) != 0)
            {
                Send(seq, reply.Length > 0 ? (byte)0x30 : (byte)0x10, reply);
            }
        }

        private void SendRadioTest(object unused)
        {
            radioTestCounter++;
            Send(0, 0x00, 0x84, 0x00, (byte)radioTestCounter, (byte)(radioTestCounter >> 8), radioLevel);
        }

        private const int O_RDWR = 0x02;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 0x01;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc")] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int open(string name, int flags);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int read(int fd, byte[] buffer, int count);
        [DllImport("libc")] private static extern int write(int fd, byte[] buffer, int count);
        [DllImport("libc")] private static extern int poll(ref PollFd fds, uint count, int timeout);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern int symlink(string target, string path);
        [DllImport("libc")] private static extern int unlink(string path);
    }
}
