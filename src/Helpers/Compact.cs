/*
 * Wraps a string, converts implicitly from text, and converts explicitly from an exception using
 * its ToString overload with Options.Compact; a null exception gives a null Compact.
 */
using System;
using System.Diagnostics;

namespace Helpers
{
	[DebuggerDisplay("{Text}")]
	public class Compact
	{
		public string Text { get; private set; }

		private Compact() {
		}

		public static explicit operator Compact(Exception E)
		{
			if (E != null)
				return (Compact)E.ToString(Options.Compact);
			else
				return null;
		}

		public static implicit operator Compact(string s)
		{
			return new Compact() { Text = s };
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
