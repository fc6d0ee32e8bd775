using System;

namespace Helpers
{
	/// <summary>
	/// Events of a SerialPort that TurboMode switches off.
	/// </summary>
	[Flags]
	public enum SerialPortMode
	{
		Default = 0,
		Disable_DataReceived_Event = 1
	}
}
