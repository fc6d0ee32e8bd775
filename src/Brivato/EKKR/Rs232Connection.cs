/*
 * Drives the device over a serial port. Opening waits out a cooldown after the last disconnect,
 * raises DTR and waits for CTS, then sends 'U' bytes until the device answers with a READY frame
 * without CRC; after that the CRC mode is set and the link is marked connected. Commands go
 * through the base framing code, and this class adds recovery: after a command times out, the next
 * command first sends an empty packet and drains replies. Any failure while opening closes the
 * port and records the time, and Close, Dispose and check_link all end in _disconnect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Helpers;
using NLog;

namespace Brivato.EKKR {
    public class Rs232Connection : Connection {

        /// <summary>Таймаут выполнения команды ЭККР (мс)</summary>
        const int ekkr_response_timeout = 3000;

        /// <summary>Ожидание успешного соединения с ЭККР</summary>
        private static readonly TimeSpan ctsHandshakeTimeout = TimeSpan.FromSeconds(5);

        /// <summary>Время ожидание перед повторным подключением.</summary>
        private static readonly TimeSpan rs232_reconnect_cooldown = TimeSpan.FromSeconds(3);


        /// <summary>Время ожидания после CTS handshake перед передачей UU.</summary>
        private static readonly TimeSpan wait_after_cts_handshake = TimeSpan.FromSeconds(1);

        /// <summary>Таймаут, в течение которого не была получена ни одна посылка от ЭККР. При прохождении этого таймаута считается, что связь с кассой оборвана.</summary>
        private static readonly TimeSpan ekkr_link_lost_timeout = TimeSpan.FromSeconds(6);

        /// <summary>[Статистика] Объем переданных и полученных данных</summary>
        public Counters Stats;

        /// <summary>
        /// A non-positive value makes Rate report 115200.
        /// </summary>
        private int _rate = 115200;
        /// <summary>
        /// Starts at MinValue, so the first Open never waits.
        /// </summary>
        private DateTime last_disconnect = DateTime.MinValue;

        protected SerialPort com1;

        /// <summary>Нужно открыть через FastOpen</summary>
        bool _fastopen = true;

        /// <summary>
        /// Set when a command times out and cleared on success or on disconnect; while it is set,
        /// the next command runs nop first.
        /// </summary>
        private bool prev_command_timedout = false;

        private string current_request;

        /// <summary>
        /// Subclasses may override the wait between a disconnect and the next open.
        /// </summary>
        protected virtual TimeSpan reconnect_cooldown { get { return rs232_reconnect_cooldown; } }

        private static Logger logger = LogManager.GetCurrentClassLogger();


        public string Port {
            get;
            set;
        }

        public int Rate {
            get {
                return _rate <= 0 ? 115200 : _rate;
            }
            set { _rate = value; }
        }

        public TextWriter Log { get; set; }
        protected override Stream stm { get { return com1?.BaseStream; } }

        public Rs232Connection(string port)
            : this() {
            Port = port;
        }

        public Rs232Connection(string port, int rate)
            : this() {
            Port = port;
            Rate = rate;
        }

        /// <summary>
        /// Setting CRC here only stores the flag, because IsConnected is still false and no request
        /// is sent.
        /// </summary>
        public Rs232Connection()
            : base() {
            SendRequest += logRequest;
            ReceiveResponse += logResponse;
            CRC = true;
        }

        public bool FastOpen {
            get { return _fastopen; }
            set { _fastopen = value; }
        }


        protected override void _open_internal(CancellationToken ct) {
            try {
                debug("connecting...");
                // If the port was closed 1 s ago and the cooldown is 3 s, the open sleeps 2 s
                // before touching the port.
                var since_disconnect = DateTime.UtcNow - last_disconnect;
                if (since_disconnect < reconnect_cooldown) {
                    var delay = reconnect_cooldown - since_disconnect;
                    debug("Ожидание: {0:N1}с", delay.TotalSeconds);
                    ct.Sleep(delay);
                }
                // 8 data bits, even parity and two stop bits; the 5 s read timeout covers the
                // handshake and is cut to ekkr_response_timeout once connected.
                com1 = new SerialPort(Port, Rate, Parity.Even, 8, StopBits.Two) { ReadTimeout = 5000 };

                debug("Открытие порта {0}, {1}", Port, Rate);
                com1.Open();
                debug("Порт {0} открыт", Port);

                com1.TurboMode(SerialPortMode.Disable_DataReceived_Event);
                com1.ErrorReceived += com1_ErrorReceived;
                // Order matters: DTR/CTS first, then the UU exchange, which also sends the CRC
                // mode, and only then is IsConnected set; send_packet refuses to write before that
                // point.
                wait_for_cts_handshake(ct);
                UUU(ct, 2000);
                IsConnected = true;
                com1.ReadTimeout = ekkr_response_timeout;

                logger.Info("Соединение с ЭККР установлено");
            } catch (UnauthorizedAccessException x) {
                debug("Connect failed: {0}", x.GetType().Name);
                // Every failure closes the port and stamps last_disconnect, so the next Open waits
                // out the cooldown.
                _disconnect();
                // Port access and I/O errors are wrapped in EkkrConnectionException; other
                // exceptions are rethrown as they are.
                throw new EkkrConnectionException("Ошибка открытия соединения: " + x.Message, x);
            } catch (IOException x) {
                debug("Connect failed: {0}", x.GetType().Name);
                _disconnect();
                throw new EkkrConnectionException("Ошибка открытия соединения: " + x.Message, x);
            } catch (EkkrConnectionException x) {
                debug("Connect failed: {0}", x.GetType().Name);
                _disconnect();
                throw;
            } catch (Exception x) {
                debug("Connect failed: {0}", x.GetType().Name);
                _disconnect();
                throw;
            }
        }


        /// <summary>[Лог отладочных сообщений] Ошибка посимвольного порта</summary>
        public event Action<SerialError> SerialPortErrorReceived;

        /// <summary>
        /// Logs the serial error and passes its type on to SerialPortErrorReceived listeners.
        /// </summary>
        private void com1_ErrorReceived(object sender, SerialErrorReceivedEventArgs e) {
            logger.Error("{0} event: {1}", Port, e.EventType);
            Event.InvokeIfNotNull(SerialPortErrorReceived, e.EventType);
        }


        /// <summary>
        /// Sends two 'U' bytes 30 ms apart, then polls for READY in short windows, sending one more
        /// 'U' after each window that ends without it, until timeout ms have passed. Once READY is
        /// seen, it puts the device into the current CRC mode.
        /// </summary>
        protected void UUU(CancellationToken ct, int timeout) {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            current_request = null;
            stm.WriteByte((byte)'U');
            ct.Sleep(30);
            stm.WriteByte((byte)'U');
            DateTime t0 = DateTime.UtcNow;
            var t1 = t0.AddMilliseconds(timeout);
            while (true) {
                ct.ThrowIfCancellationRequested();
                try {
                    if (try_read_ready(com1, ct, 50, 30)) {
                        logger.Debug("UU-handshake занял {0}ms", sw.ElapsedMilliseconds);
                        setCRC(CRC);
                        return;
                    }
                } catch (IOException) {
                    // An I/O error during a poll is treated like an empty window after a 20 ms
                    // pause.
                    ct.Sleep(20);
                }
                // The deadline is checked only between polls, so the total wait can exceed timeout
                // by the length of the last poll.
                if (DateTime.UtcNow >= t1) {
                    throw new EkkrOperationTimeoutException("Связь с ЭККА не установлена");
                }
                stm.WriteByte((byte)'U');
            }
        }


        /// <summary>
        /// Ждет появления сообщения "готово" от ЭККР. 
        /// </summary>
        /// <param name="com1">Последовательный канал к ЭККР</param>
        /// <param name="timeout0">Таймаут ожидания первого байта READY</param>
        /// <param name="timeout1">Таймаут приема последующих байт READY</param>
        public static bool try_read_ready(SerialPort com1, CancellationToken ct = default(CancellationToken), int timeout0 = 50, int timeout1 = 30) {
            // Waits up to timeout0 ms for the first byte and timeout1 ms for each byte after it.
            // Each StartByte begins a new candidate frame, bytes before any StartByte are dropped,
            // and at StopByte the candidate is compared with ready. Returns true on an exact match
            // and false on a timeout or at end of stream.
            MemoryStream ms = null;

            // The caller's read timeout is restored in the finally block on every exit path.
            var saved_timeout = com1.ReadTimeout;
            try {
                com1.ReadTimeout = timeout0;
                // Reads through a 256-byte buffer, so single-byte reads do not each go to the
                // port.
                var s = new BufferedStream(com1.BaseStream, 256);
                try {
                    while (true) {
                        ct.ThrowIfCancellationRequested();
                        var b = s.ReadByte();
                        if (com1.ReadTimeout != timeout1)
                            com1.ReadTimeout = timeout1;
                        switch (b) {
                            case -1:
                                return false;
                            case Message.StartByte:
                                ms = new MemoryStream(32);
                                ms.WriteByte(Message.StartByte);
                                break;
                            case Message.StopByte:
                                if (ms != null) {
                                    ms.WriteByte((byte)b);
                                    // A match needs exactly ready.Length bytes; a StopByte ending
                                    // any other frame discards the candidate and waits for the
                                    // next StartByte.
                                    if (ms.Position == ready.Length && ByteArray.Compare(ms.ToArray(), ready)) {
                                        return true;
                                    } else {
                                        ms = null;
                                    }
                                }
                                break;
                            default:
                                ms?.WriteByte((byte)b);
                                break;
                        }
                    }
                } catch (TimeoutException) {
                    //http://support.microsoft.com/kb/976345
                    //http://connect.microsoft.com/VisualStudio/feedback/details/540784/serialport-read-timeout-exception
                    //Непонятно, почему выкидывается ошибка по таймауту на некоторых машинах при ReadTimeout=1,
                    //поэтому иногда ее приходится игнорировать. 
                    return false;
                }
            } finally {
                com1.ReadTimeout = saved_timeout;
            }
        }

        /// <summary>
        /// Drops DTR before closing and logs close errors instead of throwing. It then stamps the
        /// time for the cooldown and clears the timeout flag before the base marks the link down.
        /// </summary>
        protected override void _disconnect() {
            debug("Disconnect");
            if (com1 != null) {
                try {
                    debug("Закрытие {0}", com1.PortName);
                    if (com1.IsOpen) {
                        com1.DtrEnable = false;
                        com1.Close();
                    }
                } catch (Exception x) {
                    debug("Connection.Close: {0}", x.Message);
                }
            }
            last_disconnect = DateTime.UtcNow;
            prev_command_timedout = false;
            base._disconnect();
        }


        /// <summary>
        /// Raises DTR and polls CTS every 25 ms, for up to 50 ms with FastOpen or 5 s without; a
        /// missing CTS is only logged, and the method then pauses 100 ms or 1 s before the UU
        /// exchange.
        /// </summary>
        private void wait_for_cts_handshake(CancellationToken ct) {
            var com1 = this.com1;
            com1.DtrEnable = true;

            if (!FastOpen) {
                debug("Ожидание CTS handshake...");
            }
            var tm = DateTime.Now + (FastOpen ? TimeSpan.FromMilliseconds(50) : ctsHandshakeTimeout);
            while (DateTime.Now < tm) {
                if (com1.CtsHolding) {
                    break;
                }
                ct.Sleep(25);
            }

            if (!com1.CtsHolding && !FastOpen) {
                debug("CTS так и не было установлено... Попытка продолжить без подтверждения установки связи");
            }

            ct.Sleep(FastOpen ? TimeSpan.FromMilliseconds(100) : wait_after_cts_handshake);
        }

        /// <summary>
        /// Listeners are told of the request before it is framed, so a command that
        /// serialize_request rejects is still reported.
        /// </summary>
        private void send_request(string request, bool with_crc) {
            byte[] msg;
            try {
                logger.Trace("Запрос: {0}", request);
                OnSendRequest(request);
                msg = serialize_request(request, with_crc);
                send_packet(msg);
            } catch (InvalidOperationException x) {
                throw new EkkrConnectionException(null, x) { EkkrCommand = request };
            }
        }

        private void send_packet(byte[] pkt) {
            lock (this) {
                try {
                    // Writes are refused unless the link has been marked connected; the check and
                    // the write share the lock on this instance.
                    if (!IsConnected) {
                        throw new EkkrConnectionLostException();
                    }
                    com1.Write(pkt, 0, pkt.Length);
                    Stats.Sent += pkt.Length;
                } catch (InvalidOperationException x) {
                    throw new EkkrConnectionException(null, x);
                }
            }
        }

        /// <summary>
        /// Resynchronises after a timed-out command: stale input is dropped, an empty packet is
        /// sent, replies are read until READY or SOFTBLOCK, and input is dropped again. A new
        /// operation timeout propagates, while other device errors are ignored so the pending
        /// command can still be tried.
        /// </summary>
        private void nop() {
            try {
                lock (this) {
                    com1.DiscardInBuffer();
                    current_request = null;
                    send_packet(Message.EmptyPacket);
                    receive_softblock(CRC);
                    com1.DiscardInBuffer();
                }
            } catch (EkkrOperationTimeoutException) {
                throw;
            } catch (EkkrException) {
                //ignore
            }
        }

        /// <summary>
        /// Close runs first, so the port is closed and the link marked down before the port is
        /// disposed; dispose errors are only logged.
        /// </summary>
        public override void Dispose() {
            Close();
            if (com1 != null) {
                try {
                    com1.Dispose();
                } catch (Exception x) {
                    debug("Connection.Dispose error: {0}", x);
                }
            }
        }

        /// <summary> Получен ответ от ЭККР</summary>
        void logResponse(string msg, ResponseMessage obj) {
            // Replies are written with "> " and requests with "< " to the Log writer, when one is
            // set.
            log("> " + obj.Text);
        }

        /// <summary> отправлен запрос к ЭККР</summary>
        void logRequest(string obj) {
            log("< " + obj);
        }

        void log(string msg) {
            Log?.WriteLine(msg);
        }

        void debug(string p, params object[] parameters) {
            logger.Debug(p, parameters);
        }

        void debug(string p) {
            logger.Debug(p);
        }



        readonly Random random = new Random();
        /// <summary>
        /// Sends SYNC with a random tag and expects the same text back. 12 random bytes give 16
        /// Base64 characters, so the request is "SYNC", a space and those 16 characters, 21 in all.
        /// Any other reply, or any exception, closes the link.
        /// </summary>
        void check_link() {
            var r = new byte[12];
            random.NextBytes(r);
            string req_data = ' ' + Convert.ToBase64String(r);
            var req = "SYNC" + req_data;
            try {
                var response = _command(req, CRC);
                var rsp = response.GetMessageStartsWith("SYNC");
                if (rsp.Text == req) {
                    return;
                }
                _disconnect();
            } catch {
                _disconnect();
            }
        }

        /// <summary>
        /// Adopts a port already opened elsewhere, with no cooldown, CTS wait or UU exchange; the
        /// CRC mode is set on it and then the link is marked connected. Its error handler only logs
        /// and does not raise SerialPortErrorReceived.
        /// </summary>
        public void fast_connect_without_handshake(SerialPort serialPort) {
            Port = serialPort.PortName;
            Rate = serialPort.BaudRate;
            com1 = serialPort;
            serialPort.ReadTimeout = 5000;
            // -1 is SerialPort.InfiniteTimeout, so writes never time out.
            serialPort.WriteTimeout = -1;
            serialPort.TurboMode(SerialPortMode.Disable_DataReceived_Event);
            serialPort.ErrorReceived += (o, e) => {
                logger.Error("{0} event: {1}", Port, e.EventType);
            };
            setCRC(CRC);
            IsConnected = true;
        }

        private void receive_softblock(bool crc) {
            // Recovery reads use a 1 s timeout; the command timeout is restored afterwards.
            var saved_timeout = com1.ReadTimeout;
            if (com1.ReadTimeout != 1000) {
                com1.ReadTimeout = 1000;
            }
            try {
                foreach (var rm in read_response(crc)) {
                    OnReceiveResponse(null, rm);
                    // Reading stops at READY or SOFTBLOCK; these replies reach listeners with a
                    // null request.
                    if (rm == ResponseMessage.READY || rm == ResponseMessage.SOFTBLOCK) {
                        break;
                    }
                }
            } finally {
                com1.ReadTimeout = saved_timeout;
            }
        }

        /// <summary>
        /// Runs under the same instance lock as the base exchange, so nop and the command after it
        /// form one uninterrupted sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected override ResponseMessageList _command(string request, bool crc) {
            if (prev_command_timedout) {
                nop();
            }
            try {
                // Reaches the base three-argument overload with the same CRC flag both ways;
                // setCRC calls that overload directly and so bypasses this timeout tracking.
                ResponseMessageList result = base._command(request, crc);
                prev_command_timedout = false;
                return result;
            } catch (IOException) {
                // After an I/O error, both port buffers are emptied before the error is passed on.
                ClearCommError();
                throw;
            } catch (EkkrOperationTimeoutException) {
                prev_command_timedout = true;
                throw;
            } catch (TimeoutException x) {
                prev_command_timedout = true;
                throw new EkkrOperationTimeoutException("Таймаут выполнения команды", x);
            }
        }

        /// <summary>
        /// Errors from the port are swallowed, so the caller's original exception is the one that
        /// surfaces.
        /// </summary>
        private void ClearCommError() {
            var s = com1;
            try {
                s.DiscardInBuffer();
                s.DiscardOutBuffer();
                s.BytesToRead.ToString();
            } catch {
            }
        }


        /// <summary>
        /// The READY frame without CRC: StartByte, the five letters, a length byte of 6 (five
        /// characters plus one, as in serialize_request) and StopByte.
        /// </summary>
        static readonly byte[] ready = new byte[] { Message.StartByte, (byte)'R', (byte)'E', (byte)'A', (byte)'D', (byte)'Y', 0x06, Message.StopByte };


        /// <summary>Статистика подключения</summary>
        public struct Counters {
            /// <summary>Отослано байт</summary>
            public int Sent { get; internal set; }

            /// <summary>Принято байт</summary>
            public int Received { get; internal set; }
        }

    }
}
