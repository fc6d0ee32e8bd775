// Stand-in for the two BLToolkit conversion members that the reply parser
// (src/Brivato/EKKR/DynamicProxy/property_getter.cs) calls. BLToolkit itself is not served by
// any package registry here; this is a small replacement written from those callers, not the
// library's code.
using System;
using System.Globalization;

namespace BLToolkit.Common
{
	public static class Convert
	{
		/// <summary>
		/// Parses a fixed-width field of the device's reply: leading spaces and zeros are allowed,
		/// an empty field is 0, enums take their numeric or named text, bool takes 0/1.
		/// </summary>
		public static object ChangeTypeFromString(string s, Type type)
		{
			var text = s.Trim();
			if (type.IsEnum)
				return Enum.Parse(type, text == "" ? "0" : text);
			if (type == typeof(bool))
			{
				bool b;
				if (bool.TryParse(text, out b))
					return b;
				return text != "" && long.Parse(text, CultureInfo.InvariantCulture) != 0;
			}
			if (text == "")
				text = "0";
			if (type == typeof(ulong))
				return ulong.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
			return System.Convert.ChangeType(long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		}
	}

	public static class ConvertTo<T>
	{
		public static T From<TFrom>(TFrom value)
		{
			object o = value;
			if (o is T)
				return (T)o;
			var s = o as string;
			if (s != null && typeof(T) == typeof(decimal))
				return (T)(object)decimal.Parse(s.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
			if (s != null)
				return (T)Convert.ChangeTypeFromString(s, typeof(T));
			return (T)System.Convert.ChangeType(o, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
