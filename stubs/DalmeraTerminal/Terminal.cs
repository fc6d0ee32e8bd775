// Stand-in for the Dalmera card terminal, a device that is not rebuilt here. It listens on
// 127.0.0.1 and answers the console's "SALE {kopecks}" line with an approval, computed from the
// request ("00 {invoice} {auth code} {RRN} {terminal id} {masked PAN} {signature 0|1}"), or with
// the response code 05 for the amounts given on its command line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DalmeraTerminal
{
    public class Terminal : IDisposable
    {
        readonly TcpListener listener;
        /// <summary>Amounts in kopecks that the bank declines.</summary>
        public readonly HashSet<long> Declined = new HashSet<long>();
        /// <summary>The approved sales, in kopecks.</summary>
        public readonly List<long> Sales = new List<long>();
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public Terminal(int port = 2000)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(accept) { IsBackground = true, Name = "DalmeraTerminal" }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        void accept()
        {
            try {
                while (true) {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            } catch (SocketException) {
            } catch (ObjectDisposedException) {
            }
        }

        void serve(TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" }) {
                try {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.WriteLine(answer(line));
                } catch (IOException) {
                }
            }
        }

        string answer(string request)
        {
            var parts = request.Split(' ');
            long amount;
            if (parts.Length != 2 || parts[0] != "SALE" || !long.TryParse(parts[1], out amount) || amount <= 0)
                return "30";
            lock (Sales) {
                if (Declined.Contains(amount))
                    return "05";
                Sales.Add(amount);
                var invoice = Sales.Count;
                return "00 {0} {1:D6} {2:D12} T0000001 411111******{3:D4} {4}".FormatWith(invoice, amount * 7919 % 1000000,
                    DateTime.Now.Ticks % 1000000000000, amount % 10000, amount >= 100000 ? 1 : 0);
            }
        }

        /// <summary>DalmeraTerminal.exe [port] [declined kopecks …]</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 2000;
            using (var t = new Terminal(port)) {
                foreach (var a in args.Skip(1))
                    t.Declined.Add(long.Parse(a));
                Console.WriteLine("Dalmera terminal stand-in on 127.0.0.1:{0}", t.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    static class StringExtensions
    {
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
