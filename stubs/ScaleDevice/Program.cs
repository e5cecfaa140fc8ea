// Stand-in for the Avery Berkel 6710 scale, a device: it answers the scale's serial commands on a
// pseudo-terminal that PATH links to. Standard input lines set the load: a number is a stable
// weight in pounds, "motion" puts the load in motion.
//   W<CR> -> STX status(S00, or S20 at zero) ESC weight(6 chars, e.g. 002.50) ETX, or STX S10 ETX while in motion
//   S<CR> -> STX S00 ETX stable, S10 in motion, S20 stable at zero
//   Z<CR> -> zeroes the scale, no reply
// A pseudo-terminal cannot hold the port's 7 data bits and parity, so a port opened on a line that
// still has the last session's settings finds nothing to change and refuses them; each time a port
// session closes, the stand-in puts its line back to its own settings, so ports open again and again.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace ScaleDevice
{
    static class Program
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern unsafe nint read(int fd, byte* buf, nint count);
        [DllImport("libc", SetLastError = true)] static extern unsafe nint write(int fd, byte* buf, nint count);
        [DllImport("libc")] static extern unsafe int tcgetattr(int fd, byte* termios);
        [DllImport("libc")] static extern unsafe void cfmakeraw(byte* termios);
        [DllImport("libc")] static extern unsafe int tcsetattr(int fd, int action, byte* termios);
        [DllImport("libc", SetLastError = true)] static extern int inotify_init();
        [DllImport("libc", SetLastError = true)] static extern int inotify_add_watch(int fd, string path, uint mask);

        const int O_RDWR = 2, O_NOCTTY = 0x100;
        const uint IN_CLOSE_WRITE = 0x08, IN_CLOSE_NOWRITE = 0x10;
        const char STX = (char)2, ETX = (char)3, ESC = (char)27;

        static readonly object sync = new object();
        static decimal weight = 0;
        static bool motion = false;

        static unsafe int Main(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: ScaleDevice PATH"); return 2; }
            string link = Path.GetFullPath(args[0]);
            int master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            { Console.Error.WriteLine("cannot open a pseudo-terminal"); return 1; }
            string slaveName = Marshal.PtrToStringAnsi(ptsname(master));
            // The slave side stays open here, in raw mode, so the master keeps working while the
            // service object opens and closes its port.
            int slave = open(slaveName, O_RDWR | O_NOCTTY);
            byte* tio = stackalloc byte[256];
            tcgetattr(slave, tio); cfmakeraw(tio); tcsetattr(slave, 0, tio);
            if (File.Exists(link) || Directory.Exists(link) || new FileInfo(link).LinkTarget != null) File.Delete(link);
            File.CreateSymbolicLink(link, slaveName);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(link);
            Console.CancelKeyPress += (s, e) => File.Delete(link);
            Console.WriteLine($"scale on {link} ({slaveName})");

            new Thread(ReadLoad) { IsBackground = true }.Start();
            int watch = inotify_init();
            inotify_add_watch(watch, slaveName, IN_CLOSE_WRITE | IN_CLOSE_NOWRITE);
            byte[] idle = new Span<byte>(tio, 256).ToArray();
            new Thread(() => RestoreLine(watch, slave, idle)) { IsBackground = true }.Start();

            var command = new StringBuilder();
            byte* buf = stackalloc byte[64];
            while (true)
            {
                nint n = read(master, buf, 64);
                if (n <= 0) { Thread.Sleep(50); continue; }
                for (int i = 0; i < n; i++)
                {
                    char c = (char)(buf[i] & 0x7f);
                    if (c != '\r') { command.Append(c); continue; }
                    string reply = Answer(command.ToString().Trim());
                    command.Clear();
                    if (reply == null) continue;
                    byte[] bytes = Encoding.ASCII.GetBytes(reply);
                    fixed (byte* p = bytes) write(master, p, bytes.Length);
                }
            }
        }

        static string Answer(string command)
        {
            lock (sync)
            {
                switch (command)
                {
                    case "W":
                        return motion ? STX + "S10" + ETX
                            : STX + (weight == 0 ? "S20" : "S00") + ESC + weight.ToString("000.00", CultureInfo.InvariantCulture) + ETX;
                    case "S":
                        return STX + (motion ? "S10" : weight == 0 ? "S20" : "S00") + ETX;
                    case "Z":
                        weight = 0;
                        motion = false;
                        Console.WriteLine("zeroed");
                        return null;
                    default:
                        return null;
                }
            }
        }

        // Waits for port sessions to close and sets the line back to the stand-in's own settings.
        static unsafe void RestoreLine(int watch, int slave, byte[] idle)
        {
            byte* events = stackalloc byte[1024];
            while (read(watch, events, 1024) > 0)
                fixed (byte* t = idle) tcsetattr(slave, 0, t);
        }

        static void ReadLoad()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                lock (sync)
                {
                    if (line == "motion") { motion = true; Console.WriteLine("in motion"); }
                    else if (decimal.TryParse(line, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal w))
                    { weight = w; motion = false; Console.WriteLine($"weight {w} lb"); }
                }
            }
        }
    }
}
