/*
 * Trace listener that prefixes each message with the local date and long time and forwards it to
 * an inner listener, the console by default.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Helpers.Debug
{
	[DebuggerStepThrough]
	public class DateTimeTraceListener : System.Diagnostics.TraceListener
	{
		public DateTimeTraceListener() : this(new ConsoleTraceListener())
		{
		}
		public DateTimeTraceListener(Stream stm)
			: this(new TextWriterTraceListener(stm))
		{
		}
		public DateTimeTraceListener(TextWriter tw)
			: this(new TextWriterTraceListener(tw))
		{
		}

		/// <summary>
		/// The field initializer runs before every constructor body, so a console listener is
		/// created and then replaced whenever another listener is passed.
		/// </summary>
		TraceListener ctl = new ConsoleTraceListener();
		public DateTimeTraceListener(TraceListener ctl)
		{
			this.ctl = ctl;
		}

		public override void Write(string message)
		{
			var d = DateTime.Now;
			// Format: "[" date in the culture's short date pattern, a space, time in its long time
			// pattern, "]", three spaces, then the message.
			ctl.Write(string.Format("[{0} {1}]   {2}", d.ToShortDateString(), d.ToLongTimeString(), message));
		}

		public override void WriteLine(string message)
		{
			var d = DateTime.Now;
			ctl.WriteLine(string.Format("[{0} {1}]   {2}", d.ToShortDateString(), d.ToLongTimeString(), message));
		}

		/// <summary>
		/// Closes this listener and the inner one.
		/// </summary>
		public override void Close()
		{
			base.Close();
			ctl.Close();
		}
	}
}
