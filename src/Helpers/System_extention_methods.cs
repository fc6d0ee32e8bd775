using System.Collections.Generic;
using System.Linq;

namespace System
{
	/// <summary>
	/// Small helpers that every part of the program calls; they live in System so that each file
	/// sees them without a using of its own.
	/// </summary>
	public static class extention_methods
	{
		public static string FormatWith(this string format, params object[] args)
		{
			return string.Format(format, args);
		}

		/// <summary>FormatWith under the name the card terminal's code uses.</summary>
		public static string by(this string format, params object[] args)
		{
			return format.FormatWith(args);
		}

		public static T toType<T>(this object o)
		{
			return (T)o;
		}

		public static bool In<T>(this T value, params T[] values)
		{
			return values.Contains(value);
		}

		/// <summary>
		/// Both bounds are included.
		/// </summary>
		public static bool Between<T>(this T value, T low, T high) where T : IComparable<T>
		{
			return value.CompareTo(low) >= 0 && value.CompareTo(high) <= 0;
		}

		public static string Join(this IEnumerable<string> items, string separator)
		{
			return string.Join(separator, items);
		}

		public static bool IsNullOrEmpty(this string s)
		{
			return string.IsNullOrEmpty(s);
		}

		public static bool IsNullOrEmptyOrSpaces(this string s)
		{
			return string.IsNullOrWhiteSpace(s);
		}

		/// <summary>
		/// Pads with spaces or cuts to exactly length characters; with center the padding is split
		/// between both sides.
		/// </summary>
		public static string ForceLength(this string s, int length, bool center = false)
		{
			s = s ?? "";
			if (s.Length >= length)
				return s.Substring(0, length);
			if (center)
				s = s.PadLeft(s.Length + (length - s.Length) / 2);
			return s.PadRight(length);
		}

		public static void Add<K, V>(this IList<KeyValuePair<K, V>> list, K key, V value)
		{
			list.Add(new KeyValuePair<K, V>(key, value));
		}
	}
}

/// <summary>
/// Visible from every namespace: its callers import neither System nor Helpers alike.
/// </summary>
public static class string_extention_methods
{
	/// <summary>
	/// Consecutive slices of the given widths: "GETD2024".SplitTo(4, 4) gives "GETD", "2024".
	/// </summary>
	public static string[] SplitTo(this string s, params int[] widths)
	{
		var result = new string[widths.Length];
		int ofs = 0;
		for (int i = 0; i < widths.Length; i++)
		{
			result[i] = s.Substring(ofs, widths[i]);
			ofs += widths[i];
		}
		return result;
	}
}

namespace System.Linq.Expressions
{
	public static class extention_methods
	{
		public static Reflection.PropertyInfo GetPropertyInfo<T, TResult>(this Expression<Func<T, TResult>> property)
		{
			return (Reflection.PropertyInfo)((MemberExpression)property.Body).Member;
		}
	}
}

namespace System.IO
{
	public static class BinaryReader_extention_methods
	{
		public static Net.IPAddress ReadIPAddress(this BinaryReader br)
		{
			return new Net.IPAddress(br.ReadBytes(4));
		}

		/// <summary>
		/// 4 bytes of address, then the port as 2 bytes, low byte first.
		/// </summary>
		public static Net.IPEndPoint ReadIPEndPoint(this BinaryReader br)
		{
			return new Net.IPEndPoint(br.ReadIPAddress(), br.ReadUInt16());
		}
	}
}

namespace System.Windows.Forms
{
	public static class Control_extention_methods
	{
		/// <summary>
		/// Always posts to the control's thread; an exception inside reaches Application.ThreadException.
		/// </summary>
		public static void BeginInvokeAction(this Control c, Action a)
		{
			// Raised here: Mono keeps an exception of a posted delegate in its IAsyncResult.
			c.BeginInvoke((Action)(() =>
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Application.OnThreadException(e);
				}
			}));
		}

		public static void InvokeAction(this Control c, Action a)
		{
			if (c.InvokeRequired)
				c.Invoke(a);
			else
				a();
		}

		public static IEnumerable<T> SelectedRows<T>(this DataGridView grid)
		{
			return grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<T>();
		}

		public static void ScrollToBottom(this RichTextBox box)
		{
			box.SelectionStart = box.TextLength;
			box.ScrollToCaret();
		}
	}
}
