using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Brivato.EKKR;
using NLog;

namespace SC
{
    /// <summary>
    /// The connected register as the console sees it: the link, the state read from the device
    /// (shown as a tree) and the optional command families it supports.
    /// </summary>
    public class Registrator : Brivato.EKKR.Registrator
    {
        static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>Events that change the screen are raised on this object's thread.</summary>
        public ISynchronizeInvoke SyncObject { private get; set; }

        public event Action StateTreeChanged;

        IList<StateItem> state_tree = new StateItem[0];
        [ResetOnDisconnect] public Model Model { get; private set; }
        [ResetOnDisconnect] public string FactoryNumber { get; private set; }
        /// <summary>The reply to "drel", e.g. " L v1.25 M v3.31"; null when not read.</summary>
        [ResetOnDisconnect] public string drel_answer { get; private set; }
        [ResetOnDisconnect] public ArtikulMode Режим_артикульной_таблицы { get; private set; }
        [ResetOnDisconnect] public bool БензиноваяКасса { get; private set; }
        [ResetOnDisconnect] public bool SupportsMDMD { get; private set; }
        [ResetOnDisconnect] public bool КЛЭФ { get; private set; }
        [ResetOnDisconnect] public bool GUID_supported { get; private set; }
        [ResetOnDisconnect] public bool GCPR_supported { get; private set; }
        [ResetOnDisconnect] public bool PRGT_Supported { get; private set; }
        [ResetOnDisconnect] public bool ВалютнаяМария { get; private set; }
        /// <summary>When the register locks itself for want of data transfer; null when it does not tell.</summary>
        [ResetOnDisconnect] public DateTime? LockTime { get; private set; }

        public bool ServiceMode { get { return Properties.Settings.Default.ServiceMode; } }

        [ResetOnDisconnect] IList<Tax> taxes_config;

        /// <summary>The tax schemes, read from the register on first use.</summary>
        public IList<Tax> TaxesConfig { get { return taxes_config ?? (taxes_config = new LazyVATConfig(this)); } }

        public void ReloadTaxesConfig()
        {
            taxes_config = new LazyVATConfig(this);
        }

        /// <summary>Overlay tax kinds exist from M303 on; null while the model is unknown.</summary>
        public bool? Поддерживает_наложеные_налоги
        {
            get { return Model == Model.Unknown ? (bool?)null : Model.IsNew(); }
        }

        /// <summary>
        /// Connects over RS-232: the given port, a Bluetooth port, or the first port that answers
        /// when none is given.
        /// </summary>
        public void Connect(string port, int rate, string password)
        {
            Connection c;
            if (string.IsNullOrEmpty(port))
                c = new Rs232ConnectionWithAutoDetect(rate);
            else if (!Mono.Detected && BluetoothConnection.IsBluetoothPort(port))
                c = new BluetoothConnection(port);
            else
                c = new Rs232Connection(port, rate);
            open(c, password);
        }

        /// <summary>Connects over tcp/ip; host is "address[:port]".</summary>
        public void Connect(string host, string password)
        {
            open(new TcpConnection { Host = host }, password);
        }

        void open(Connection c, string password)
        {
            Disconnect();
            try {
                c.Open();
                c.Login(Environment.UserName, password ?? "");
            } catch {
                c.Dispose();
                throw;
            }
            c.IsConnectedChanged += () => { if (!c.IsConnected) OnStateTreeChanged(); };
            Connection = c;
            Reload();
        }

        public void Disconnect()
        {
            var c = Connection;
            Connection = null;
            if (c != null)
                c.Dispose();
            foreach (var f in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(f => f.IsDefined(typeof(ResetOnDisconnectAttribute), false)))
                f.SetValue(this, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (var p in GetType().GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(p => p.IsDefined(typeof(ResetOnDisconnectAttribute), false)))
                p.SetValue(this, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null);
            state_tree = new StateItem[0];
            OnStateTreeChanged();
        }

        void OnStateTreeChanged()
        {
            var handler = StateTreeChanged;
            if (handler == null)
                return;
            var sync = SyncObject;
            if (sync != null && sync.InvokeRequired)
                sync.BeginInvoke(handler, null);
            else
                handler();
        }

        public IEnumerable<StateItem> GetStateTreeRoot()
        {
            return state_tree;
        }

        /// <summary>
        /// False when the register does not know the command (SOFTCOMMAN); any other answer, an
        /// error included, means the command family is there.
        /// </summary>
        bool probe(string request)
        {
            try {
                Command(request);
                return true;
            } catch (EkkrNotSupportedException) {
                return false;
            } catch (EkkrOperationErrorException) {
                return true;
            }
        }

        /// <summary>True when the register carries the command out.</summary>
        bool answers(string request)
        {
            try {
                Command(request);
                return true;
            } catch (EkkrException) {
                return false;
            }
        }

        /// <summary>
        /// Re-reads the register (CONF, drel, the clock and a probe of each optional command
        /// family) and rebuilds the state tree.
        /// </summary>
        public void Reload()
        {
            var conf = GetAnswer("CONF");
            FactoryNumber = conf.Substring(0, 10).Trim();
            Model model;
            Model = Enum.TryParse(conf.Substring(32, 10).Trim(), out model) ? model : Model.Unknown;
            Режим_артикульной_таблицы = (ArtikulMode)(conf[66] - '0');
            try {
                drel_answer = GetAnswer("drel");
            } catch (EkkrNotSupportedException) {
                drel_answer = null;
            }
            var now = device_now();

            БензиноваяКасса = probe("CONf");
            SupportsMDMD = probe("MDMD260100");
            КЛЭФ = SupportsMDMD && answers("MDMD270100");
            GUID_supported = probe("GUID");
            GCPR_supported = probe("GCPR");
            PRGT_Supported = probe("PRGT00000");
            ВалютнаяМария = probe("VCPG01");
            if (SupportsMDMD)
                UpdateLockTime();

            Func<bool, string> yes_no = b => b ? "да" : "нет";
            var ru = CultureInfo.GetCultureInfo("ru-RU");
            var device = new List<StateItem> {
                new StateItem("Заводской номер", FactoryNumber),
                new StateItem("Модель", Model.ToString()),
            };
            if (drel_answer != null)
                device.Add(new StateItem("Версия ПО", drel_answer.Trim()));
            device.Add(new StateItem("Дата и время", now.ToString("dd.MM.yyyy HH:mm:ss", ru)));
            if (LockTime.HasValue)
                device.Add(new StateItem("Блокировка ЭККР", LockTime.Value.ToString("dd.MM.yyyy HH:mm", ru)));

            var last_z = conf.Substring(42, 14);
            state_tree = new[] {
                new StateItem("ЭККР", device),
                new StateItem("Регистрация", new[] {
                    new StateItem("Фискальный номер", conf.Substring(10, 10).Trim()),
                    new StateItem("ИНН", conf.Substring(20, 12).Trim()),
                }),
                new StateItem("Смена", new[] {
                    new StateItem("Состояние", conf[77] == '1' ? "закрыта" : "открыта"),
                    new StateItem("Последний Z-отчёт", int.Parse(conf.Substring(56, 4)).ToString()),
                    new StateItem("Дата последнего Z-отчёта", last_z.Trim('0') == "" ? "-" :
                        DateTime.ParseExact(last_z, "yyyyMMddHHmmss", CultureInfo.InvariantCulture).ToString("dd.MM.yyyy HH:mm", ru)),
                    new StateItem("Чеков в смене", int.Parse(conf.Substring(60, 6)).ToString()),
                    new StateItem("Наличные в кассе", (long.Parse(conf.Substring(67, 10)) / 100m).ToString("0.00", ru)),
                }),
                new StateItem("Режим артикульной таблицы", Режим_артикульной_таблицы.ToString().Replace('_', ' ')),
                new StateItem("Логотип", conf.Substring(78, 3) == "000" ? "нет" : int.Parse(conf.Substring(78, 3)) + " строк"),
                new StateItem("Документов обмена валют", int.Parse(conf.Substring(81, 4)).ToString()),
                new StateItem("Поддерживаемые функции", new[] {
                    new StateItem("АЗС", yes_no(БензиноваяКасса)),
                    new StateItem("Модем", yes_no(SupportsMDMD)),
                    new StateItem("КЛЭФ", yes_no(КЛЭФ)),
                    new StateItem("Доступ по tcp/ip", yes_no(GUID_supported)),
                    new StateItem("Печать QR-кода", yes_no(GCPR_supported)),
                    new StateItem("ПТКС", yes_no(PRGT_Supported)),
                    new StateItem("Валюта", yes_no(ВалютнаяМария)),
                }),
            };
            OnStateTreeChanged();
        }

        public Task ReloadAsync()
        {
            return Task.Factory.StartNew(Reload).ContinueWith(t => logger.Error("Reload: {0}", t.Exception.InnerException),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>Byte 77 of CONF is '1' while the shift is closed.</summary>
        public bool IsBussinessDayOpen()
        {
            return GetAnswer("CONF")[77] != '1';
        }

        /// <summary>Runs the commands in order in a background operation; the first error stops it.</summary>
        public void ExecuteScriptNice(string title, IEnumerable<string> lines)
        {
            BackgroundOperation.Run(title, () => {
                foreach (var line in lines.Where(l => !string.IsNullOrWhiteSpace(l))) {
                    BackgroundOperation.ReportProgress(line);
                    Command(line);
                }
            });
        }

        internal TLV MDMD(int tag, byte[] value)
        {
            return new TLV(Command(new TLV(tag, value).ToMDMD()));
        }

        /// <summary>The КЛЭФ's full status (MDMD 27).</summary>
        full_dpa_status full_status()
        {
            return new full_dpa_status(MDMD(0x27, new byte[] { 0x00 }));
        }

        /// <summary>The local modem's status block (MDMD 28 FF): total at 0, seconds to the lock at 18.</summary>
        byte[] local_status()
        {
            var status = MDMD(0x28, new byte[] { 0xFF });
            if (status.Tag != 0x48 || status.Length < 22)
                throw new BadMDMDAnswerException(null);
            return status.Value;
        }

        DateTime device_now()
        {
            return DateTime.ParseExact(GetAnswer("GETD"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>Documents waiting for transfer to the tax server.</summary>
        public int Документов_для_ДПА_в_очереди()
        {
            return КЛЭФ ? full_status().TOTAL_PKG : BitConverter.ToInt32(local_status(), 0);
        }

        /// <summary>Reads how many seconds remain until the register locks itself.</summary>
        public void UpdateLockTime()
        {
            var seconds = КЛЭФ ? full_status().H_SEC : BitConverter.ToInt32(local_status(), 18);
            LockTime = device_now().AddSeconds(seconds);
        }

        public void Персонализация()
        {
            Command("PRSN");
        }

        public void PrintStationConfig()
        {
            Command("STPR");
        }
    }
}
