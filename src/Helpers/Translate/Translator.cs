/*
 * Maps a value through parallel arrays: its position in map selects the same position in the
 * replacement list.
 */
using System;

namespace Helpers.Translate
{
	public class Translator<T>
	{
		public T orig_value;
		public T[] map;

		public Translator(T value, params T[] map)
		{
			this.orig_value = value;
			this.map = map;
		}

		/// <summary>
		/// Example: 2.TranslateFrom(1, 2, 3).To(10, 20, 30) finds index 1 and returns 20, while 5
		/// is not found and comes back unchanged. Counts must match or ArgumentException is thrown,
		/// and the first equal entry wins.
		/// </summary>
		public T To(params T[] new_values)
		{
			if (new_values.Length != map.Length)
				throw new ArgumentException();
			int index = Array.IndexOf(map, orig_value);
			if (index == -1)
				return orig_value;
			else
				return new_values[index];
		}

		public Q To<Q>(Q default_value, params Q[] new_values)
		{
			return ToType(default_value, new_values);
		}

		/// <summary>
		/// Same lookup, but a missing value returns default_value, which allows a result type
		/// different from T.
		/// </summary>
		public Q ToType<Q>(Q default_value, params Q[] new_values)
		{
			if (new_values.Length != map.Length)
				throw new ArgumentException();
			int index = Array.IndexOf(map, orig_value);
			if (index == -1)
				return default_value;
			else
				return new_values[index];
		}
	}

	public static class Translator
	{
		public static Translator<T> TranslateFrom<T>(this T value, params T[] map)
		{
			return new Translator<T>(value, map);
		}
	}
}
