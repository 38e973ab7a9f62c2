// Stand-in for the surveying instrument, a device that can't be had here. It opens a
// pseudo-terminal, links COM<n> in its working folder to it and answers there the GeoCom ASCII
// requests that SetADPTempCoeff sends: the null proc and the EDM calibration calls 1105, 1104 and
// 1102. Its calibration values (its EEPROM) are the lines of a file, the line's number from 0
// being the index. It hears only what is sent at its own rate: 57600, or 19200 when asked.
//
// Usage: Instrument <n> <calibration file> [19200]
namespace Instrument
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Win32.SafeHandles;

    class Program
    {
        [DllImport("libc", SetLastError = true)]
        static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termp, IntPtr winp);

        [DllImport("libc")]
        static extern IntPtr ptsname(int fd);

        [DllImport("libc", SetLastError = true)]
        static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        static extern uint cfgetospeed(byte[] termios);

        static void Main(string[] args)
        {
            string link = "COM" + args[0];
            string file = args[1];
            bool slow = args.Length > 2 && args[2] == "19200";
            // B19200 and B57600 of termios.h
            uint speed = slow ? 14u : 4097u;
            var values = new List<string>(File.ReadAllLines(file));

            if (openpty(out int master, out int slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
                throw new IOException("openpty failed: " + Marshal.GetLastWin32Error());
            string pts = Marshal.PtrToStringAnsi(ptsname(master));
            File.Delete(link);
            File.CreateSymbolicLink(link, pts);
            Console.WriteLine("{0} -> {1} at {2} baud, calibration values from {3}", link, pts, slow ? 19200 : 57600, file);

            // The slave stays open here, so the master reads on while the program closes its port.
            var port = new FileStream(new SafeFileHandle((IntPtr)master, true), FileAccess.ReadWrite, 1);
            var reader = new StreamReader(port, Encoding.ASCII);
            var termios = new byte[64];
            string request;
            while ((request = reader.ReadLine()) != null)
            {
                tcgetattr(slave, termios);
                if (cfgetospeed(termios) != speed || !request.StartsWith("%R1Q,"))
                {
                    Console.WriteLine("ignored: {0}", request);
                    continue;
                }
                string[] parts = request.Split(':', 2);
                string[] header = parts[0].Split(',');
                string[] param = parts.Length > 1 ? parts[1].Split(',', 2) : new string[0];
                string reply = string.Format("%R1P,0,{0}:{1}", header[2], Answer(header[1], param, values, file));
                Console.WriteLine("answered: {0} with {1}", request, reply);
                port.Write(Encoding.ASCII.GetBytes(reply + "\r\n"));
            }
        }

        /// <summary>
        /// The return code and values of one request: 0 (GRC_OK), 2 (GRC_IVPARAM) for an index
        /// that is not held, 4 (GRC_FATAL) where the file can't be written and 3081
        /// (GRC_COM_PROC_UNAVAIL) for any other RPC.
        /// </summary>
        static string Answer(string rpc, string[] param, List<string> values, string file)
        {
            int index = -1;
            bool held = param.Length > 0 && int.TryParse(param[0], out index) && index >= 0 && index < values.Count;
            switch (rpc)
            {
                case "0":
                    return "0";
                case "1105":
                    return held ? string.Format("0,\"{0}\"", values[index]) : "2";
                case "1104":
                    if (!held || param.Length < 2)
                        return "2";
                    values[index] = param[1].Trim('"');
                    return "0";
                case "1102":
                    try
                    {
                        File.WriteAllLines(file, values);
                        return "0";
                    }
                    catch (Exception)
                    {
                        return "4";
                    }
                default:
                    return "3081";
            }
        }
    }
}
