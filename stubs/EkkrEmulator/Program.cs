using System;
using System.Linq;
using System.Threading;

namespace EkkrEmulator
{
    static class Program
    {
        /// <summary>
        /// EkkrEmulator.exe [port] [option …]: the port (default 4545) and the optional command
        /// families the device supports.
        /// </summary>
        static void Main(string[] args)
        {
            int port = 4545;
            if (args.Length > 0 && int.TryParse(args[0], out port))
                args = args.Skip(1).ToArray();
            else
                port = 4545;
            using (var e = new Emulator(new Device(args), port)) {
                e.Log = (request, reply) => Console.WriteLine("{0} -> {1}", request, string.Join(" ", reply));
                Console.WriteLine("ЭККР stand-in on 127.0.0.1:{0} ({1})", e.Port, string.Join(", ", args));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
