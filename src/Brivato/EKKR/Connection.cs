/*
 * Frames text commands for a fiscal device, writes them to a stream supplied by a subclass, and
 * parses the framed replies that come back. A request goes through serialize_request and is
 * written by _command. The replies are then pulled one at a time by read_response, which uses
 * try_extract_message to find complete frames in a growing byte buffer and stops after a READY
 * reply. Replies after WAIT are gathered into the result list, events are raised along the way,
 * and the list throws if the device reported a failure. Subclasses provide the stream and the open
 * logic; Open must run before commands, and a CRC mode change is sent to the device only while
 * connected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Helpers;
using NLog;

namespace Brivato.EKKR {
    /// <summary>Класс-обертка из SerialPort и NetworkStream</summary>
    public abstract class Connection : IDisposable {

        /// <summary>
        /// Whether frames carry two CRC bytes; read through the CRC property, whose setter also
        /// switches the device when connected.
        /// </summary>
        private bool crc = true;
        /// <summary>Приемник посимвольного потока данных от ЭККР</summary>
        private byte[] buf = new byte[4096];




        #region Connection state change events

        /// <summary>[Лог отладочных сообщений] Получен ответ от ЭККА</summary>
        public event Action<string, ResponseMessage> ReceiveResponse;


        /// <summary>[Лог отладочных сообщений] Отправлен запрос к ЭККА</summary>
        public event Action<string> SendRequest;

        /// <summary>
        /// Backing field for IsConnected; only its setter changes it, and it does so under a lock
        /// on this instance.
        /// </summary>
        private bool _connected;

        /// <summary>[Состояние] Изменилось состояние соединения</summary>
        public event Action IsConnectedChanged;


        /// <summary>[Состояние] Запрос успешно выполнен (все ответы получены)</summary>
        public event Action<string, ResponseMessageList> CommandExecuted;

        /// <summary>
        /// Created anew by each Open and cancelled by Close, so the token handed to _open_internal
        /// reflects the latest Close.
        /// </summary>
        private CancellationTokenSource connecting = null;

        #endregion


        public Connection() {
        }

        #region Connection

        protected abstract Stream stm { get; }

        /// <summary>
        /// Состояние, определяемое по действиям пользователья: открытие/закрытие (в отличии от IsConnected - это физическое подключение)
        /// connection_state==true соответствует попытке установки связи, но не гарантирует, что связь была установлена
        /// </summary>
        private bool connection_state_logical {
            // True from Open until Close cancels the source; before the first Open it is false
            // because the source is null.
            get {
                return connecting != null && !connecting.IsCancellationRequested;
            }
        }


        /// <summary>
        /// Cancelling before tearing down the link lets an open still in progress see the cancelled
        /// token.
        /// </summary>
        public void Close() {
            connecting?.Cancel();
            _disconnect();
        }
        protected virtual void _disconnect() {
            IsConnected = false;
        }
        public abstract void Dispose();
        #endregion



        #region Commands

        /// <summary>
        /// Uses the current CRC setting for both the request and its replies.
        /// </summary>
        public virtual ResponseMessageList Command(string request) {
            return _command(request, CRC);
        }

        public ResponseMessageList Command(string cmd_format, params object[] parameters) {
            return Command(string.Format(cmd_format, parameters));
        }

        /// <summary>
        /// Builds StartByte, the encoded text, a length byte equal to the text byte count plus one,
        /// StopByte and, if crc is set, two CRC bytes computed over everything before them; for
        /// "SYNC" with CRC the frame is 9 bytes and the length byte is 5.
        /// </summary>
        protected static byte[] serialize_request(string text, bool crc) {
            // Commands shorter than 4 or longer than 252 characters are rejected before anything
            // is written.
            if (text.Length < 4 || text.Length > 252) {
                throw new EkkrConnectionException("Недопустимая команда");
            }

            byte[] text_bytes = Encoding.GetBytes(text);

            // Bytes at or above StopByte become spaces, so no byte of the text can equal StopByte
            // and be taken for the end of the frame.
            for (var i = 0; i < text_bytes.Length; i++) {
                if (text_bytes[i] >= Message.StopByte) {
                    text_bytes[i] = (byte)' ';
                }
            }

            byte[] msg = new byte[3 + text_bytes.Length + (crc ? 2 : 0)];
            int ofs = 0;
            msg[ofs++] = Message.StartByte;
            text_bytes.CopyTo(msg, ofs);
            ofs += text_bytes.Length;
            msg[ofs++] = (byte)(text_bytes.Length + 1);
            msg[ofs++] = Message.StopByte;
            if (crc) {
                // BitConverter produces the bytes in the machine's byte order.
                BitConverter.GetBytes(Message.ComputeCRC(msg, 0, ofs)).CopyTo(msg, ofs);
            }

            return msg;
        }

        protected virtual ResponseMessageList _command(string request, bool crc) {
            return _command(request, crc, crc);
        }

        /// <summary>
        /// Synchronized locks this instance for the whole exchange, the same monitor that lock
        /// (this) uses elsewhere, so one request and all its replies never interleave with another.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual ResponseMessageList _command(string request, bool request_crc, bool response_crc) {
            var msg = serialize_request(request, request_crc);
            stm.Write(msg, 0, msg.Length);
            OnSendRequest(request);

            var rml = new ResponseMessageList();
            bool started = false;
            // Replies before WAIT are shown to listeners but not kept, and neither is WAIT itself;
            // every reply after it, including the final READY, goes into the list.
            foreach (var call in read_response(response_crc)) {
                OnReceiveResponse(request, call);
                if (started)
                    rml.Add(call);
                else
                    started = call == ResponseMessage.WAIT;
            }

            // Listeners see the full list before ThrowIfUnsuccessful may turn it into an
            // exception.
            OnCommandExecuted(request, rml);
            rml.ThrowIfUnsuccessful(request);
            return rml;
        }

        public string GenericCommand(string cmdfmt, params object[] parameters) {
            return GetValue(string.Format(cmdfmt, parameters));
        }

        /// <summary>
        /// The first four characters of the command select the reply through GetMessageStartsWith,
        /// and the text after those four characters is returned.
        /// </summary>
        public string GetValue(string cmd) {
            var response = Command(cmd);
            return response.GetMessageStartsWith(cmd.Substring(0, 4)).Text.Substring(4);
        }
        #endregion

        /// <summary>
        /// [Концепция открыт/закрыт] Есть ли физическая возможность обмена данными с ЭККР
        /// </summary>
        public bool IsConnected {
            get { return _connected; }
            // Listeners run only when the value actually changes and still inside the lock; their
            // exceptions are logged at debug level and never reach the caller.
            protected set {
                lock (this) {
                    if (_connected != value) {
                        _connected = value;
                        var ah = IsConnectedChanged;
                        if (ah != null) {
                            try {
                                ah();
                            } catch (Exception x) {
                                logger.Debug("Connected={0} exception: {1}", value, x);
                            }
                        }
                    }
                }
            }
        }

        public bool CRC {
            get { return crc; }
            set {
                logger.Debug("CRC={0}", value);
                crc = value;
                if (IsConnected)
                    setCRC(value);
            }
        }

        /// <summary>
        /// Called by the CRC setter and by subclasses during connection setup; it needs the stream
        /// to be open.
        /// </summary>
        protected void setCRC(bool b) {
            logger.Debug("SetCRC({0})", b);
            // The CSIN request always goes out with a CRC, and its reply is read without one; the
            // SYNC that follows runs in the new mode.
            _command(b ? "CSIN1" : "CSIN0", true, false);
            Command("SYNC");
        }

        public void Login() {
            Login(Environment.UserName, "1111111111");
        }

        public void Login(string operatorName) {
            Login(operatorName, "1111111111");
        }

        /// <summary>
        /// Passwords over 10 characters are rejected and shorter ones are padded with spaces to 10,
        /// so the request is "UPAS", a 10-character password field, then the operator name.
        /// </summary>
        public void Login(string operatorName, string password) {
            if (password.Length > 10) {
                throw new EkkrOperationBadPasswordException();
            }
            // A name of exactly 10 characters gets one trailing space; names of any other length
            // are sent unchanged.
            if (operatorName.Length == 10) {
                operatorName += " ";
            }
            Command("UPAS{0}{1}", password.PadRight(10), operatorName);
        }

        /// <summary>
        /// Each call replaces the token source, so Close cancels only the most recent open.
        /// </summary>
        public virtual void Open() {
            connecting = new CancellationTokenSource();
            _open_internal(connecting.Token);
        }

        protected abstract void _open_internal(CancellationToken ct);


        /// <summary>
        /// A DebugException from a listener is rethrown as its inner exception, or as itself when
        /// it has none, which aborts the command; every other listener exception is ignored.
        /// </summary>
        protected void OnSendRequest(string request) {
            var ah = SendRequest;
            if (ah != null) {
                try {
                    ah(request);
                } catch (DebugException x) {
                    if (x.InnerException != null) {
                        throw x.InnerException;
                    } else {
                        throw;
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// Same exception rules as OnSendRequest; virtual so subclasses can add handling for each
        /// reply.
        /// </summary>
        protected virtual void OnReceiveResponse(string request, ResponseMessage response_message) {
            var ah = ReceiveResponse;
            if (ah != null) {
                try {
                    ah(request, response_message);
                } catch (DebugException x) {
                    if (x.InnerException != null) {
                        throw x.InnerException;
                    } else {
                        throw;
                    }
                } catch {
                }
            }
        }

        protected void OnCommandExecuted(string request, ResponseMessageList RML) {
            Event.InvokeIfNotNull(CommandExecuted, request, RML);
        }


        /// <summary>
        /// Lazily yields replies as complete frames appear in buf. Here good marks the end of the
        /// last consumed frame and tail the end of the bytes read; both start at zero on each call,
        /// so every command reads into buf from its start. Bytes between good and the next frame's
        /// start are attached to that reply as binary data, and the sequence ends after READY.
        /// </summary>
        protected IEnumerable<ResponseMessage> read_response(bool crc) {
            int good = 0;
            int tail = 0;
            int n_read;
            while (true) {
                if (tail == buf.Length) {
                    // A full buffer doubles while it is under 262144 bytes (4096, 8192, … 262144);
                    // once 262144 bytes are full without a READY, the read fails.
                    if (buf.Length < 262144) {
                        logger.Warn("Увеличение размера буфера с {0} до {1} байт", buf.Length, buf.Length * 2);
                        Array.Resize(ref buf, buf.Length * 2);
                    } else {
                        throw new EkkrOperationErrorException("Ошибка получения ответа на команду: переполнение буфера");
                    }
                }
                n_read = stm.Read(buf, tail, buf.Length - tail);
                // No bytes means the stream has ended: the device closed the link.
                if (n_read == 0)
                    throw new EkkrConnectionLostException();
                tail += n_read;

                ArraySegment<byte> msg;
                while (try_extract_message(buf, good, tail - good, crc, out msg)) {
                    // The text is the frame without StartByte, the length byte, StopByte and, with
                    // CRC, the two CRC bytes; a 9-byte "SYNC" frame gives 9 - 5 = 4 characters.
                    var txt = Encoding.GetString(msg.Array, msg.Offset + 1, msg.Count - (crc ? 5 : 3));
                    ResponseMessage response;
                    if (msg.Offset > good) {
                        var response_binary_data = new byte[msg.Offset - good];
                        Buffer.BlockCopy(buf, good, response_binary_data, 0, response_binary_data.Length);
                        response = new ResponseMessage(txt, response_binary_data);
                    } else {
                        response = new ResponseMessage(txt, null);
                    }
                    yield return response;
                    if (response == ResponseMessage.READY) {
                        yield break;
                    }
                    // The next search starts right after this frame, so its bytes are not matched
                    // again.
                    good = msg.Offset + msg.Count;
                }
            }
        }

        /// <summary>
        /// Попытка найти в буфере ответ ЭККР
        /// </summary>
        /// <exception cref="EkkrException">Ошибка в паковке ответа (ошибки CRC)</exception>
        private bool try_extract_message(byte[] buf, int ofs, int len, bool crc, out ArraySegment<byte> m) {
            // Below 4 bytes, or 6 with CRC, no search is made, and false makes the caller read
            // more.
            if ((crc && len < 6) || (len < 4)) {
                m = default(ArraySegment<byte>);
                return false;
            }
            // Scans forward for StopByte; end stops short of the last two bytes so the CRC that
            // must follow a StopByte is already in the buffer.
            int pos = ofs + 4;
            int end = ofs + len - (crc ? 2 : 0);

            while (pos < end) {
                if (buf[pos] == Message.StopByte) {
                    int len1 = buf[pos - 1];
                    if (len1 != 0) {
                        // The length byte counts the text plus itself, so the frame start lies
                        // len1 + 1 bytes back: with StopByte at 6 and length 5, the start is 6 - 5
                        // - 1 = 0. A StopByte with no StartByte at that spot is passed over as
                        // data.
                        int ofs1 = pos - len1 - 1;
                        if (ofs1 >= ofs && buf[ofs1] == Message.StartByte) {
                            // The CRC is run over the whole frame including its own two bytes and
                            // must come out zero; a mismatch throws instead of skipping the frame.
                            if (crc && Message.ComputeCRC(buf, ofs1, pos - ofs1 + 3) != 0) {
                                throw new EkkrCrcException();
                            }
                            // Counts from StartByte through StopByte plus the CRC bytes: for
                            // "SYNC", 6 + 3 = 9.
                            int n = pos - ofs1 + (crc ? 3 : 1);
                            m = new ArraySegment<byte>(buf, ofs1, n);
                            return true;
                        }
                    }
                }
                pos++;
            }

            m = default(ArraySegment<byte>);
            return false;
        }

        protected void OnConnectedChanged() {
            Event.InvokeIfNotNull(IsConnectedChanged);
        }


        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by serialize_request and read_response for request and reply text.
        /// </summary>
        public static readonly Encoding Encoding = new Brivato_CP866Encoding();
    }
}
