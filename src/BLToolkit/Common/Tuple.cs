/*
 * Immutable pair compared by value: equality and hashing treat a null field as equal only to
 * another null field.
 */
using System;

namespace BLToolkit.Common
{
	[Obsolete("Use System.Tuple")]
	public struct Tuple<T1,T2>
	{
		public readonly T1 Field1;
		public readonly T2 Field2;
		
		public Tuple(T1 field1, T2 field2) {
			Field1 = field1;
			Field2 = field2;
		}
		
		public override int GetHashCode() {
			unchecked {
				int h1 = Field1 == null ? 0 : Field1.GetHashCode();
				int h2 = Field2 == null ? 0 : Field2.GetHashCode();
				// Null fields hash as 0, and h1 is multiplied by 33 before the XOR, e.g. h1=2,
				// h2=1 gives 66^1=67.
				return ((h1 << 5) + h1) ^ h2;
			}
		}
		public override bool Equals(object obj) {
			if (!(obj is Tuple<T1,T2>))
				return false;
			var tobj = (Tuple<T1, T2>)obj;
			
			return
				(Field1 != null ? Field1.Equals(tobj.Field1) : tobj.Field1 == null) &&
				(Field2 != null ? Field2.Equals(tobj.Field2) : tobj.Field2 == null);
		}
	}
}
