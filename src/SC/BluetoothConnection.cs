/*
 * Opens a serial port for a Bluetooth link, stores it in com1 and first tries a fast reconnect
 * frame. If that does not get a ready reply, it falls back to UUU. The port is closed again if
 * either step fails. A static check tells whether a port name maps to a Bluetooth modem device.
 */
using System;
using System.Threading;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.ComponentModel;   // for Win32Exception
using System.Runtime.InteropServices;  // DllImport
using System.Text;  // StringBuilder

namespace SC
{
	using Brivato.EKKR;
	using Helpers;
	using NLog;

	public class BluetoothConnection : Rs232Connection
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		private static readonly byte[] csin0 = { Message.StartByte, 0x43, 0x53, 0x49, 0x4E, 0x30, 0x06, Message.StopByte, 0x0E, 0x3E };
		private static readonly byte[] csin1 = { Message.StartByte, 0x43, 0x53, 0x49, 0x4E, 0x31, 0x06, Message.StopByte, 0xD2, 0x64 };

		public BluetoothConnection(string port) : base(port, 0) { CRC = true; }
		protected override TimeSpan reconnect_cooldown { get { return TimeSpan.FromSeconds(0.5); } }

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);

		protected override void _open_internal(CancellationToken ct)
		{
			var srp = new SerialPort(Port, 100500);
			srp.Open();
			srp.ReadTimeout = 5000;
			srp.WriteTimeout = 5000;
			srp.TurboMode(SerialPortMode.Disable_DataReceived_Event);
			srp.ErrorReceived += delegate(object o, SerialErrorReceivedEventArgs e) { logger.Error("{0} event: {1}", Port, e.EventType); };
			
			// try_fast_reconnect writes through com1, so com1 must be set before the handshake.
			com1 = srp;

			try
			{
				if (!try_fast_reconnect(ct))
				{
					logger.Debug("fast_reconnect failed, falling back to UUU mode");
					UUU(ct, 3000);
				}
				IsConnected = true;
			}
			catch
			{
				// Any failure, including cancellation, closes the port before rethrowing, so
				// IsConnected is not set to true.
				srp.Close();
				throw;
			}
		}
		bool try_fast_reconnect(CancellationToken ct = default(CancellationToken))
		{
			com1.Write(csin1, 0, csin1.Length);
			return try_read_ready(com1, ct, 500, 100);
		}

		public static bool IsBluetoothPort(string port)
		{
			try
			{
				var device_type = QueryDosDevice(port);
				// The pattern requires the whole device target, such as \Device\BthModem3, with
				// one or more trailing digits.
				return Regex.IsMatch(device_type, @"^\\Device\\BthModem\d+$");
			}
			catch (Win32Exception e)
			{
				// A target too long for the 256-character buffer counts as not Bluetooth, and
				// other Win32 errors propagate.
				if (e.NativeErrorCode == 122 /* ERROR_INSUFFICIENT_BUFFER */) return false;
				throw;
			}
		}
		static string QueryDosDevice(string port)
		{
			StringBuilder lpBuffer = new StringBuilder(0x100);
			if (QueryDosDevice(port, lpBuffer, lpBuffer.Capacity) == 0)
			{
				throw new Win32Exception();
			}
			return lpBuffer.ToString();
		}

	}
}
