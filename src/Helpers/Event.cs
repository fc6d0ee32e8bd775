using System;

namespace Helpers
{
	/// <summary>
	/// Raises an event only when it has subscribers.
	/// </summary>
	public static class Event
	{
		public static void InvokeIfNotNull(this Action a)
		{
			if (a != null) a();
		}

		public static void InvokeIfNotNull<T>(this Action<T> a, T arg)
		{
			if (a != null) a(arg);
		}

		public static void InvokeIfNotNull<T1, T2>(this Action<T1, T2> a, T1 arg1, T2 arg2)
		{
			if (a != null) a(arg1, arg2);
		}
	}
}
