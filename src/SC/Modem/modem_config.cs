using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace SC.Modem
{
	/// <summary>Bits of modem_config_64.SETUP_FLG.</summary>
	[Flags]
	enum modem_config_options : ushort
	{
		/// <summary>The network settings come from DHCP.</summary>
		dhcp = 1,
		/// <summary>The acquirer is given by name (0x5a), not by address (0x56).</summary>
		acquirer_fqdn = 2
	}

	/// <summary>An IPv4 address as the block stores it: 4 bytes in network order.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
	struct IP
	{
		byte b0, b1, b2, b3;

		public static implicit operator IP(IPAddress a)
		{
			var b = a == null ? new byte[4] : a.GetAddressBytes();
			return new IP { b0 = b[0], b1 = b[1], b2 = b[2], b3 = b[3] };
		}

		public static implicit operator IPAddress(IP a)
		{
			return new IPAddress(new[] { a.b0, a.b1, a.b2, a.b3 });
		}

		public override string ToString()
		{
			return ((IPAddress)this).ToString();
		}
	}

	/// <summary>A text of up to 30 characters, padded with zero bytes.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 30)]
	struct str30
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
		byte[] text;

		public static implicit operator str30(string s)
		{
			var result = new str30 { text = new byte[30] };
			var bytes = Encoding.ASCII.GetBytes(s ?? "");
			Array.Copy(bytes, result.text, Math.Min(bytes.Length, 30));
			return result;
		}

		public override string ToString()
		{
			return text == null ? "" : Encoding.ASCII.GetString(text).TrimEnd('\0');
		}
	}

	/// <summary>"host:port", the port from 1 to 65535.</summary>
	class endpoint
	{
		public string Host { get; private set; }
		public ushort Port { get; private set; }

		/// <summary>Null when the text is not host:port.</summary>
		public static endpoint Parse(string s)
		{
			var colon = (s ?? "").LastIndexOf(':');
			ushort port;
			if (colon <= 0 || !ushort.TryParse(s.Substring(colon + 1), out port) || port == 0)
				return null;
			return new endpoint { Host = s.Substring(0, colon).Trim(), Port = port };
		}
	}

	/// <summary>The modem's settings as the screens edit them; convert_back makes the block again.</summary>
	class modem_config
	{
		public bool UseDHCP;
		public IP Static_IP, Static_GW, Static_Mask, DNS1, DNS2;
		public string Acquirer_host, Report_server;
		public Func<modem_config_64> convert_back;

		/// <summary>"MDMD29" with the block's offset and length reads it (reply tag 0x49).</summary>
		public static modem_config Read(Registrator FR)
		{
			var tlv = FR.MDMD(0x29, new byte[] { 0x40, 0x40 });
			if (tlv.Tag != 0x49 || tlv.Length != 64)
				throw new BadMDMDAnswerException(null);
			var handle = GCHandle.Alloc(tlv.Value, GCHandleType.Pinned);
			try {
				return (modem_config)Marshal.PtrToStructure<modem_config_64>(handle.AddrOfPinnedObject());
			} finally {
				handle.Free();
			}
		}

		/// <summary>"MDMD2A" with the offset and the 64 bytes writes the block (reply tag 0x42, 1).</summary>
		public void Write(Registrator FR)
		{
			var block = new byte[65];
			block[0] = 0x40;
			var handle = GCHandle.Alloc(block, GCHandleType.Pinned);
			try {
				Marshal.StructureToPtr(convert_back(), handle.AddrOfPinnedObject() + 1, false);
			} finally {
				handle.Free();
			}
			var answer = FR.MDMD(0x2A, block);
			if (answer.Tag != 0x42 || answer.Length < 1 || answer.Value[0] != 1)
				throw new BadMDMDAnswerException(null);
		}
	}
}
