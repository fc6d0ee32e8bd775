/*
 * A Connection that finds which serial port the cash register is on and then delegates to an inner
 * Rs232Connection. With a single port it opens that port directly. With several ports it runs
 * handshake probes as tasks, starting the last-used port first and the others at timed intervals,
 * and keeps the first port that answers READY. The winning port is handed to a new Rs232Connection
 * and saved to settings. The stream and command calls reach the inner connection's non-public
 * members through compiled expression delegates.
 */
namespace SC
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.IO.Ports;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Reflection;
  using System.Threading;
  using System.Threading.Tasks;
  using Helpers;
  using Brivato.EKKR;
  using NLog;

	class Rs232ConnectionWithAutoDetect : Connection
	{
#region Logger
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
#endregion
		/// <summary>
		/// Compiles a delegate for the non-public instance property "stm" once, so later reads do
		/// not go through reflection; ExecutionAndPublication means only one thread builds it.
		/// </summary>
		private static readonly Lazy<Func<Rs232Connection, Stream>> get_stm_lazy = new Lazy<Func<Rs232Connection, Stream>>(() =>
		{
			var g = typeof(Rs232Connection).GetProperty("stm", BindingFlags.Instance | BindingFlags.NonPublic);
			var p = Expression.Parameter(g.DeclaringType);
			var m = Expression.Property(p, g);

			return Expression.Lambda<Func<Rs232Connection, Stream>>(m, p).Compile();
		}, LazyThreadSafetyMode.ExecutionAndPublication);
		/// <summary>
		/// Before an open succeeds, this throws InvalidOperationException from the autodetected
		/// getter.
		/// </summary>
		protected override Stream stm { get { return get_stm_lazy.Value(autodetected); } }


		/// <summary>
		/// Same approach for the non-public _command(string, bool) overload, chosen by its exact
		/// parameter types.
		/// </summary>
		private static readonly Lazy<Func<Rs232Connection, string, bool, ResponseMessageList>> _command_lazy = new Lazy<Func<Rs232Connection, string, bool, ResponseMessageList>>(() =>
		{
			var meth = typeof(Rs232Connection).GetMethod("_command", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(string), typeof(bool) }, null);
			var p = Expression.Parameter(meth.DeclaringType);
			var p1 = Expression.Parameter(typeof(string));
			var p2 = Expression.Parameter(typeof(bool));
			var m = Expression.Call(p, meth, p1, p2);

			return Expression.Lambda<Func<Rs232Connection, string, bool, ResponseMessageList>>(m, p, p1, p2).Compile();
		}, LazyThreadSafetyMode.ExecutionAndPublication);

    private Rs232Connection _autodetected;
    private readonly int baudrate;

    /// <summary>
    /// The source of the latest opening, linked to the caller's token. It is cancelled on failure,
    /// at the end of a multi-port search and by _disconnect.
    /// </summary>
    private CancellationTokenSource opening_cts;

    public override void Dispose()
    {
      this.Close();
    }

    /// <summary>
    /// The getter throws InvalidOperationException while no connection exists. The setter
    /// subscribes this object's handlers to the inner connection's events, so its traffic and state
    /// changes are relayed.
    /// </summary>
    private Rs232Connection autodetected
    {
      get
      {
        var r = this._autodetected;

        if(r != default(Rs232Connection))
          return r;

        throw new InvalidOperationException();
      }
      set
      {
        this._autodetected = value;

        if(value != default(Rs232Connection))
        {
          value.ReceiveResponse += OnReceiveResponse;
          value.SendRequest += OnSendRequest;
          value.IsConnectedChanged += OnConnectedChanged;
          value.CommandExecuted += OnCommandExecuted;
        }
      }
    }

    protected override void _open_internal(CancellationToken ct)
    {
      // Rejects an open while the previous opening's source is still live. A successful
      // single-port open leaves cts uncancelled, so _disconnect must run before the next open.
      if(opening_cts?.IsCancellationRequested == false)
        throw new InvalidOperationException("Недопустимое состояние объекта");

      var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
      this.opening_cts = cts;

      var ports = SerialPort.GetPortNames().ToList();
      switch(ports.Count)
      {
        case 0:
          {
            cts.Cancel();
            throw new InvalidOperationException("В системе отсутствуют СОМ-порты для подключения ЭККА");
          }
        case 1:
          {
            // With only one port there is nothing to probe, so Rs232Connection opens the port
            // itself.
            var c = new Rs232Connection {Port = ports.Single(), CRC = true, FastOpen = true, Rate = baudrate};

            try
            {
              c.Open();
              this.autodetected = c;
              this.IsConnected = true;
            }
            catch
            {
              // Cancelling cts here keeps the check above from blocking a retry.
              c.Dispose();
              cts.Cancel();
              throw;
            }
          }
          break;

        default:
          // Moving the saved port to the front makes it the first probe started.
          var last_used_port = last_used_serial_port;

          if(last_used_port != null)
          {
            ports.Remove(last_used_port);
            ports.Insert(0, last_used_port);
          }

          var tasks =
            ports.Select(p => new Task<SerialPort>(() => TryOpenAndHandshake(p, baudrate, cts.Token), cts.Token)).ToList();


          var sw = Stopwatch.StartNew();
          tasks.First().Start();
          // The first timeout is how long the first probe runs alone; later values space out the
          // next starts. With a saved port this gives 1000 ms, then 100 ms gaps.
          var numgen = last_used_port == null ? new_timeout_factory(100) : new_timeout_factory(1000, 100);
          var ltmns = numgen.GetEnumerator();
          try
          {
            while(true)
            {
              if(!tasks.Any())
                throw new InvalidOperationException("Соединение с ЭККА не установлено");

              int? wait_result;
              if(tasks.Any(a => a.Status == TaskStatus.Created))
              {
                ltmns.MoveNext();
                wait_result = ltmns.Current;
              }
              else
                wait_result = null;

              var tasks_arr = tasks.ToArray();
              // WaitAny returns -1 when the timeout expires; cancellation throws
              // OperationCanceledException instead.
              var completed_index = wait_result == null ? Task.WaitAny(tasks_arr, cts.Token) : Task.WaitAny(tasks_arr, wait_result.Value, cts.Token);

              if(completed_index != -1)
              {
                var t = tasks_arr[completed_index];
                // A probe that returned null counts as failed; it is removed below and the search
                // goes on with the rest.
                if(t.Status == TaskStatus.RanToCompletion && t.Result != default(SerialPort))
                {
                  var res = t.Result;

                  if(res.PortName != last_used_port)
                    last_used_serial_port = res.PortName;

                  // Stops the remaining probes before the won port is handed over; a port that
                  // another probe still opens is closed.
                  cts.Cancel();
                  // Ports opened by probes that still finish are disposed. OnlyOnRanToCompletion
                  // skips faulted or cancelled tasks, and ?. covers probes that returned null.
                  foreach(var other in tasks.Where(a => a != t))
                    other.ContinueWith(a => a.Result?.Dispose(), TaskContinuationOptions.OnlyOnRanToCompletion);

                  var new_conn = new Rs232Connection
                  {
                    CRC = true,
                    FastOpen = true,
                    Rate = baudrate
                  };

                  // The new connection receives the SerialPort that the probe already opened and
                  // got READY from.
                  new_conn.fast_connect_without_handshake(res);

                  logger.Trace("Время подключения: {0}ms", sw.ElapsedMilliseconds);
                  this.autodetected = new_conn;
                  this.IsConnected = true;
                  return;
                }

                logger.Warn("Задача неожиданно завершилась ({0})", t.Status);
                tasks.Remove(t);
              }
              else
              {
                // On a timeout the next unstarted probe begins. For example, with ports A, B and C
                // and no saved port, B starts 100 ms after A unless A has already answered.
                var n = tasks.FirstOrDefault(a => a.Status == TaskStatus.Created);
                if(n != default(Task<SerialPort>))
                  n.Start();
              }
            }
          }
          finally
          {
            // Runs on every exit, including exceptions, so the remaining probes stop and
            // opening_cts no longer blocks a later open.
            cts.Cancel();
          }
      }
    }

    /// <summary>
    /// Yields delay_first, then each of delay_next, then repeats the last value once. For example,
    /// (1000, 100) gives 1000, 100, 100, and (100) gives 100, 100.
    /// </summary>
    static IEnumerable<int> new_timeout_factory(int delay_first, params int[] delay_next)
    {
      yield return delay_first;
      foreach(var timeout in delay_next)
        yield return timeout;

      yield return delay_next.Any() ? delay_next.Last() : delay_first;
    }

    /// <summary>
    /// Returns an open port that answered READY, or null. Every exception, including the
    /// cancellation check at the start, is turned into null by the outer catch. A port that stays
    /// silent or fails to open is retried after 3000 ms.
    /// </summary>
    private static SerialPort TryOpenAndHandshake(string port, int baudrate, CancellationToken ct)
    {
      try
      {
        logger.Trace("TryOpenAndHandshake('{0}')", port);
        ct.ThrowIfCancellationRequested();
        while(true)
        {
          // The frame format is even parity, 8 data bits and two stop bits.
          var serial_port = new SerialPort(port, baudrate, Parity.Even, 8, StopBits.Two);
          try
          {
            serial_port.Open();
            serial_port.TurboMode(SerialPortMode.Disable_DataReceived_Event);
            logger.Trace("TryOpenAndHandshake('{0}'): порт открыт", port);

            serial_port.DtrEnable = true;

            logger.Trace("{0}.Write('U')", port);
            serial_port.BaseStream.WriteByte((byte)'U');

            ct.Sleep(10);
            logger.Trace("{0}.Write('U')", port);
            serial_port.BaseStream.WriteByte((byte)'U');

            ct.Sleep(10);

            // Two 'U' bytes are sent first, then up to 20 read attempts, each after the first
            // sending one more 'U'. The log count j+2 is the total sent, so j=0 logs "UU".
            for(int j = 0; j < 20; j++)
            {
              if(j != 0)
              {
                logger.Trace("{0}.Write('U')", port);
                serial_port.BaseStream.WriteByte((byte)'U');
              }

              try
              {
                if(Rs232Connection.try_read_ready(serial_port, ct, 50, 30))
                {
                  logger.Trace("TryOpenAndHandshake('{0}'): получено READY после {1}", port, new String('U', j + 2));
                  var res = serial_port;
                  serial_port = default(SerialPort);
                  return res;
                }
              }
              catch(IOException)
              {
                // A read error is not fatal; after a short pause the next attempt sends another
                // 'U'.
                ct.Sleep(20);
              }
            }
            logger.Trace("TryOpenAndHandshake('{0}'): не получено READY", port);
            try
            {
              // DTR is dropped before closing a silent port, and any errors during this cleanup
              // are ignored.
              serial_port.DtrEnable = false;
              serial_port.Dispose();
            }
            catch { };
          }
          catch
          {
            // If opening or writing fails, the port is released and the loop retries after the
            // pause below.
            serial_port.Dispose();
          }

          ct.Sleep(3000);
        }

      }
      catch
      {
        return default(SerialPort);
      }
    }

    /// <summary>
    /// Stored in the PortAuto setting. A blank value or a read failure gives null, and write
    /// failures are ignored, so a settings error never breaks the connection.
    /// </summary>
    internal static string last_used_serial_port
    {
      get
      {
        try
        {
          var port = Properties.Settings.Default.PortAuto;
          if(String.IsNullOrWhiteSpace(port))
            return default(string);

          return port;
        }
        catch
        {
          return default(string);
        }
      }

      set
      {
        try
        {
          logger.Trace("last_used_port = {0}", value);
          Properties.Settings.Default.PortAuto = value;
          Properties.Settings.Default.Save();
        }
        catch
        { }
      }
    }

    protected override void _disconnect()
    {
      // Cancelling first stops an opening that is in progress before the inner connection is
      // closed.
      opening_cts?.Cancel();
      _autodetected?.Close();

      base._disconnect();
    }

    protected override ResponseMessageList _command(string request, bool crc) { return _command_lazy.Value(autodetected, request, crc); }

    public string Port { get { return autodetected.Port; } }

    public int Rate { get { return autodetected.Rate; } }

    /// <summary>
    /// The baud rate applies to both the probes and every inner connection created.
    /// </summary>
    public Rs232ConnectionWithAutoDetect(int baudrate = 115200)
    {
      this.baudrate = baudrate;
    }

  }

}
