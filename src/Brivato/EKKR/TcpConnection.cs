/*
 * Carries device commands over TCP. Opening connects to Host, where an optional host:port form
 * overrides Port, and waits on either the connect or the cancellation token. On Windows it sets
 * keep-alive values, then sends CSIN1 without CRC and SYNC with CRC. It then marks the link
 * connected and arms a background peek that clears IsConnected when the peer goes away. Each
 * command writes the serialized request and collects the replies that follow WAIT. Socket failures
 * and lost links disconnect before rethrowing, and a response without DONE throws.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NLog;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Brivato.EKKR
{
    public class TcpConnection : Connection
    {
        /// <summary>
        /// Receive timeouts in milliseconds: 5 s before the device answers WAIT, 5 min after it.
        /// </summary>
        const int wait_timeout = 5000;
        const int nonwait_timeout = 300000;

        static readonly Logger logger = LogManager.GetCurrentClassLogger();
        public string Host { get; set; }
        public int Port = 4545;
        TcpClient conn;
        /// <summary>
        /// Target of the disconnect-watch peek; shared by all instances, and its contents are never
        /// read.
        /// </summary>
        static readonly byte[] buf1 = new byte[1];
        NetworkStream _stm;

        public TcpConnection()
        {
            // Commands start without CRC; opening enables it after CSIN1.
            CRC = false;
        }

        protected override void _disconnect()
        {
            if (conn != null) {
                conn.Close();
                conn = null;
            }
            base._disconnect();
        }

        public IPEndPoint EndPoint { get; private set; }


        /// <summary>
        /// Synchronized locks on this instance, so opening cannot overlap a command or another
        /// open.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected override void _open_internal(CancellationToken ct)
        {

            // Local client; it is stored in the field only after the connect succeeds, and closed
            // here when opening fails.
            var conn = new TcpClient();
            try {
                if (Host == null || Host=="")
                    throw new InvalidOperationException("Не задан адрес ФР ('Host' is unset)");

                // With a colon the text is split, e.g. "host:4000" connects to "host" on port
                // 4000. A port that is not a number from 0 to 65535 makes ushort.Parse throw, and
                // the catch below then closes everything.
                var colon = Host.IndexOf(':');
                IAsyncResult _conn_async;
                if (colon == -1)
                    _conn_async = conn.BeginConnect(Host, Port, null, null);
                else {
                    string _host = Host.Substring(0, colon);
                    ushort _port = ushort.Parse(Host.Substring(colon + 1));
                    _conn_async = conn.BeginConnect(_host, _port, null, null);
                }

                // WaitAny returns the index of the first signalled handle, so 0 means the token
                // fired before the connect finished.
                var am_cancelled = WaitHandle.WaitAny(new WaitHandle[] { ct.WaitHandle, _conn_async.AsyncWaitHandle}) == 0;
                if (am_cancelled) throw new OperationCanceledException();

                // EndConnect rethrows any failure of the connect itself.
                conn.EndConnect(_conn_async); //here we could catch exception

                _stm = conn.GetStream();

                // The field is set only once the stream exists, so _disconnect in the catch can
                // close it.
                this.conn = conn;
                EndPoint = (IPEndPoint)conn.Client.RemoteEndPoint;

                if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
                    byte[] inValue = new byte[] { 1,0,0,0, 232,3,0,0, 232,3,0,0 };
                    conn.Client.IOControl(IOControlCode.KeepAliveValues, inValue, null);
                }
                // Order matters: CSIN1 goes out while CRC is still false, and only then is CRC
                // turned on for SYNC and all later commands. A failure in either command throws,
                // and the catch tears the link down.
                Command("CSIN1");
                CRC = true;
                Command("SYNC");

                IsConnected = true;
                // Armed only after IsConnected is set, so the watcher can only clear a flag that
                // is already true.
                wait_for_tcp_disconnect(conn.Client);

            } catch {
                // Closes the local client, which may not have reached the field yet, then resets
                // shared state before rethrowing.
                conn.Close();
                _disconnect();
                throw;
            }
        }

        /// <summary>
        /// Keeps one peek-read pending at a time; Peek leaves the byte in the socket for the
        /// command reader. Zero bytes or an error other than a receive timeout means the peer
        /// closed, so IsConnected is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void wait_for_tcp_disconnect(Socket s)
        {
            try {
            s.BeginReceive(buf1, 0, 1, SocketFlags.Peek,
                iar => {
                    try {
                        var len = s.EndReceive(iar, out var error);
                        // A byte is available, so the connection is alive; the watch is re-armed.
                        // So it is when the command reader took the byte first: Mono's peek then
                        // waits for the next one up to the reader's ReceiveTimeout and ends with
                        // WouldBlock.
                        if (len == 1 && error == SocketError.Success || error == SocketError.WouldBlock)
                            wait_for_tcp_disconnect(s);
                        else
                            IsConnected = false;

                    }
                    catch (ObjectDisposedException) {
                        //connection already closed
                    }
                    catch {
                        if (Debugger.IsAttached) Debugger.Break();
                    }
                },
                null);
            }
            catch {
                // If the receive cannot even start, the watch just ends without touching
                // IsConnected.
                return;
            }
        }

        public override void Dispose()
        {
            Close();
            conn?.Dispose();
        }

        protected override Stream stm { get { return _stm; } }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected override ResponseMessageList _command(string request, bool crc)
        {
            byte[] buf = serialize_request(request, crc);
            stm.Write(buf, 0, buf.Length);

            OnSendRequest(request);

            ResponseMessageList response = new ResponseMessageList();
            // Until WAIT arrives, each reply must come within 5 s.
            conn.ReceiveTimeout = wait_timeout;
            bool waited = false;

            try {

                foreach (ResponseMessage msg in read_response(crc)) {

                    OnReceiveResponse(request, msg);

                    // Only replies after WAIT go into the result; anything earlier other than WAIT
                    // is logged and dropped.
                    if (waited)
                        response.Add(msg);
                    else if (msg == ResponseMessage.WAIT) {
                        waited = true;
                        conn.ReceiveTimeout = nonwait_timeout;
                    }
                    else
                        logger.Warn("Получен неожиданый ответ: {0}", msg);
                }
            }
            catch (IOException) {

                // A receive timeout on NetworkStream surfaces as IOException. If CheckConnection
                // reports false, the link is torn down and the error rethrown; otherwise it is
                // reported as an operation timeout.
                if (!conn.CheckConnection()) {
                    _disconnect();
                    throw;
                }
                else
                    throw new EkkrOperationTimeoutException();

            }
            catch (SocketException) {
                _disconnect();
                throw;
            }

            

            // Observers are notified before the success check, so they also see failed responses.
            OnCommandExecuted(request, response);

            response.ThrowIfUnsuccessful(request);

            return response;
        }
    }
}
