/*
 * Byte-array helpers for hex text, joining and splitting, element-wise XOR, signed/unsigned
 * conversion, sub-ranges and equality. Full-array equality first checks references, nulls and
 * lengths, then calls memcmp from msvcrt.dll through P/Invoke, so that DLL must be loadable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace Helpers
{
	using System.Linq;
	[System.Diagnostics.DebuggerStepThrough]
	public static class ByteArray
	{
		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int memcmp(byte[] b1, byte[] b2, UIntPtr count);

		/// <summary>
		/// BitConverter gives "0A-FF" for {0x0A, 0xFF}; with ":" as the separator the result is
		/// "0A:FF".
		/// </summary>
		public static string ToString(this byte[] A, string separator)
		{
			var x = BitConverter.ToString(A);
			if (x != "-")
				x = x.Replace("-", separator);
			return x;
		}

		public static byte[] Concat(IEnumerable<byte[]> parts)
		{
			return Concat(parts.ToArray());
		}

		/// <summary>
		/// Two passes: sum every length to size the result, then copy each part at the running
		/// offset p. A null part throws.
		/// </summary>
		public static byte[] Concat(params byte[][] args)
		{
			int len = 0;
			foreach (var x in args)
				len += x.Length;
			var result = new byte[len];
			int p = 0;
			foreach (var x in args)
			{
				x.CopyTo(result, p);
				p += x.Length;
			}
			return result;
		}

		/// <summary>
		/// Part count is ceiling division: 10 bytes with sz 4 gives 2, then 2*4 &lt; 10 bumps it to
		/// 3, producing parts of 4, 4 and 2. One buffer is reused and each part is copied out at
		/// its real length. A zero sz throws DivideByZeroException.
		/// </summary>
		public static byte[][] Split(byte[] data, int sz)
		{
			int parts_count = data.Length / sz;
			if (parts_count * sz < data.Length)
				parts_count++;
			var R = new byte[parts_count][];
			var buf = new byte[sz];
			var ms = new System.IO.MemoryStream(data);
			for (int i = 0; i < parts_count; i++)
			{
				int len_real = ms.Read(buf, 0, sz);
				R[i] = new byte[len_real];
				Array.Copy(buf, R[i], len_real);
			}
			return R;
		}

		/// <summary>
		/// Result length follows a; b must be at least as long or indexing throws, and extra bytes
		/// of b are ignored.
		/// </summary>
		public static byte[] xor(byte[] a, byte[] b)
		{
			var R = new byte[a.Length];
			for (int i = 0; i < a.Length; i++)
				R[i] = (byte)(a[i] ^ b[i]);
			return R;
		}

		/// <summary>
		/// Unchecked casts reinterpret the bits: 200 becomes -56 here, and FromSbyteArray turns -56
		/// back into 200.
		/// </summary>
		public static sbyte[] ToSbyteArray(byte[] a)
		{
			var R = new sbyte[a.Length];
			for (int i = 0; i < a.Length; i++)
				R[i] = (sbyte)a[i];
			return R;
		}

		public static byte[] FromSbyteArray(sbyte[] s)
		{
			var R = new byte[s.Length];
			for (int i = 0; i < s.Length; i++)
				R[i] = (byte)s[i];
			return R;
		}

		/// <summary>
		/// Hex without separators: {0x0A, 0xFF} gives "0AFF".
		/// </summary>
		public static string ToString(byte[] data)
		{
			return BitConverter.ToString(data).Replace("-", "");
		}

		/// <summary>
		/// The syntax a.Equals(b) binds to object.Equals, so this is reached only as
		/// ByteArray.Equals(a, b).
		/// </summary>
		public static bool Equals(this byte[] a, byte[] b)
		{
			return Compare(a, b);
		}

		/// <summary>
		/// Same reference, including two nulls, is true; one null or different lengths is false
		/// before memcmp runs.
		/// </summary>
		public static bool Compare(byte[] a, byte[] b)
		{
			if (a == b)
				return true;
			if (a == null || b == null)
				return false;
			if (a.Length != b.Length)
				return false;
			return memcmp(a, b, (UIntPtr)a.Length) == 0;
		}

		[Obsolete("bad performance, do not use it")]
		public static bool Compare(byte[] a, int aoffs, byte[] b, int boffs, int len)
		{
			if (a == b && aoffs == boffs)
				return true;
			if (a == null || b == null)
				return false;
			for (int i = 0; i < len; i++)
				if (a[aoffs + i] != b[boffs + i])
					return false;
			return true;
		}

		public static byte[] New(params byte[] data)
		{
			return data;
		}

		/// <summary>
		/// Buffer.BlockCopy throws ArgumentException when offset plus length runs past the source;
		/// SubArray below behaves the same.
		/// </summary>
		public static byte[] GetBytes(this byte[] A, int offset, int length)
		{
			var buf = new byte[length];
			Buffer.BlockCopy(A, offset, buf, 0, length);
			return buf;
		}

		/// <summary>
		/// Every part's hex is joined with a dash between parts, so {0x01} and {0x02, 0x03} give
		/// "01-02-03"; capacity reserves three characters per byte.
		/// </summary>
		public static string ToString(params byte[][] parts)
		{
			var sb = new StringBuilder(parts.Sum(i => i.Length) * 3);
			for (int i = 0; i < parts.Length; i++)
			{
				sb.Append(BitConverter.ToString(parts[i]));
				if (i != parts.Length - 1)
					sb.Append('-');
			}
			return sb.ToString();
		}

		public static byte[] SubArray(this byte[] array, int offset, int length)
		{
			var buf = new byte[length];
			System.Buffer.BlockCopy(array, offset, buf, 0, length);
			return buf;
		}
	}
}
