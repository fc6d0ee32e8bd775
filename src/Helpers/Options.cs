/*
 * Formats an exception either as its full text or, in Compact mode, as one line taken from the
 * innermost cause behind reflection and aggregate wrappers.
 */
using System;
using System.Reflection;

namespace Helpers
{
	public enum Options
	{
		Full,
		/// <summary>
		/// One line: the exception's type and message, no stack trace.
		/// </summary>
		Compact
	}

	public static class ExceptionExtentions
	{
		public static string ToString(this Exception E, Options options)
		{
			if (options != Options.Compact)
				return E.ToString();
			// Unwrapping stops at a wrapper with no inner exception, so that wrapper itself is
			// reported.
			while ((E is TargetInvocationException || E is AggregateException) && E.InnerException != null)
				E = E.InnerException;
			return "{0}: {1}".FormatWith(E.GetType().Name, E.Message.Replace(Environment.NewLine, " "));
		}

		public static T GetValue<T>(this FieldInfo field, object obj)
		{
			return (T)field.GetValue(obj);
		}
	}
}
