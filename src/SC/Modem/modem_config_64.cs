using System;
using System.Linq;
using System.Net;

namespace SC.Modem
{
	//0x40
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1, Size = 64)]
	class modem_config_64
	{
		public UInt16 SETUP_FLG; //0x40; Флаги конфигурирования
		//0x42
		public IP IP_DEV;
		//0x46
		public IP GTW_DEV;
		//0x4a
		public IP MSK_DEV;
		//0x4e
		public IP DNS1_DEV;
		//0x52
		public IP DNS2_DEV;
		//0x56
		public IP IP_ACQ;
		//0x5a
		public str30 DN_ACQ;
		//0x78
		public UInt16 PORT_ACQ;
		//0x7a
		public IP IP_TO;
		//0x7e
		public UInt16 PORT_TO;

		//точка 0х56 и 0х5a взаимоисключающие, если флаг 0x40 установлен, то действует точка 0х5a.

		public static explicit operator modem_config(modem_config_64 a)
		{
			// SETUP_FLG is read as a bit set: one bit selects DHCP, another picks the acquirer
			// address slot.
			var flags = (modem_config_options)a.SETUP_FLG;
			var result = new modem_config
				{
					UseDHCP = flags.HasFlag(modem_config_options.dhcp),
				};

			//copy from result to unmanaged
			result.convert_back = () => (modem_config_64) result;

			//set up network
			{
				// With DHCP on, the static network fields are left unset even if the register
				// holds values there.
				if (!result.UseDHCP)
				{
					result.Static_IP = a.IP_DEV;
					result.Static_GW = a.GTW_DEV;
					result.Static_Mask = a.MSK_DEV;
					result.DNS1 = a.DNS1_DEV;
					result.DNS2 = a.DNS2_DEV;
				}
			}

			//set up acquirer_host
			if (flags.HasFlag(modem_config_options.acquirer_fqdn))
				//use value from x5a
				result.Acquirer_host = "{0}:{1}".FormatWith(a.DN_ACQ, a.PORT_ACQ);
			else
				//use value from x56
				result.Acquirer_host = "{0}:{1}".FormatWith(a.IP_ACQ, a.PORT_ACQ);

			//set up Report_server
			result.Report_server = "{0}:{1}".FormatWith(a.IP_TO, a.PORT_TO);

			return result;
		}

		/// <summary>
		/// The reverse conversion builds the flag word bit by bit and writes it only at the end,
		/// after both endpoints are parsed.
		/// </summary>
		public static explicit operator modem_config_64(modem_config a)
		{
			var result = new modem_config_64();
			modem_config_options flags = 0;

			if (a.UseDHCP)
				flags |= modem_config_options.dhcp;
			else
			{
				result.GTW_DEV = a.Static_GW;
				result.IP_DEV = a.Static_IP;
				result.MSK_DEV = a.Static_Mask;
				result.DNS1_DEV = a.DNS1;
				result.DNS2_DEV = a.DNS2;
			}

			//устанавливаем Acquirer_host
			var ep = endpoint.Parse(a.Acquirer_host);
			// An unparsable or empty Acquirer_host leaves the IP, name, port and FQDN flag at
			// their defaults.
			if (ep != null)
			{
				IPAddress ip;
				// A host that parses as an IP goes to 0x56; anything else, such as "host.example",
				// is stored as a name at 0x5a.
				if (IPAddress.TryParse(ep.Host, out ip))
				{
					//use IP address 0x56
					result.IP_ACQ = ip;
					result.PORT_ACQ = ep.Port;
				}
				else
				{
					//use FQDN address 0x5a
					flags |= modem_config_options.acquirer_fqdn;
					result.DN_ACQ = ep.Host;
					result.PORT_ACQ = ep.Port;
				}
			}

			//устанавливаем Report_server
			var ep2 = endpoint.Parse(a.Report_server);
			if (ep2 != null)
			{
				IPAddress ip;
				// The report server slot holds only an IP, so a host name is rejected here rather
				// than silently dropped.
				if (IPAddress.TryParse(ep2.Host, out ip))
				{					
					result.IP_TO = ip;
					result.PORT_TO = ep2.Port;
				}
				else
				{
					throw new InvalidOperationException("Недопустимый адрес сервера статистики: "+a.Report_server);
				}
			}

			result.SETUP_FLG = (UInt16)flags;
			return result;
		}
			

	}
}
