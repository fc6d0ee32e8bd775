/*
 * Converts a hexadecimal string to T by binding, once per T, to T's public static Parse(string,
 * NumberStyles).
 */
using System;
using System.Globalization;
using System.Reflection;


namespace Brivato.EKKR
{
	///<summary>Преобразует строку, содержащую число в шестнадцатиричной системе, в указанный тип</summary>
	public class FromHexTo<T> : CustomConverter<T>
	{
		private static readonly Func<string, NumberStyles, T> parse;

		static FromHexTo()
		{
			var method = typeof(T).GetMethod("Parse", new Type[] { typeof(string), typeof(NumberStyles) });
			

			// If T lacks a matching Parse, the static constructor throws, so every use of
			// FromHexTo<T> fails.
			if (method == null || !method.IsStatic || !method.IsPublic || method.ReturnType != typeof(T)) throw new ArgumentException();

			parse = (Func<string, NumberStyles, T>)Delegate.CreateDelegate(typeof(Func<string, NumberStyles, T>), method);
		}

		protected override T Convert(string s)
		{
			return parse(s, NumberStyles.HexNumber);
		}
	}
}
