/*
 * Immutable three-field value tuple. Equality compares the fields pairwise, with null equal only
 * to null. The hash mixes the field hashes in order, so tuples that Equals accepts hash alike
 * whenever each field type's Equals and GetHashCode agree.
 */
namespace BLToolkit.Common
{
    using System;

    [Obsolete("Use System.Tuple")]
    public struct Tuple<T1, T2, T3>
    {
        public readonly T1 Field1;
        public readonly T2 Field2;
        public readonly T3 Field3;
        public Tuple(T1 field1, T2 field2, T3 field3)
        {
            this.Field1 = field1;
            this.Field2 = field2;
            this.Field3 = field3;
        }

        /// <summary>
        /// Only a boxed tuple with the same three type arguments can match, so null or any other
        /// object returns false. Fields are checked from first to last and the first mismatch
        /// returns false. A non-null field decides through its own Equals(object).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Tuple<T1, T2, T3>)
            {
                Tuple<T1, T2, T3> tuple = (Tuple<T1, T2, T3>) obj;
                if (this.Field1 == null)
                {
                    if (tuple.Field1 != null)
                    {
                        return false;
                    }
                }
                else if (!this.Field1.Equals(tuple.Field1))
                {
                    return false;
                }
                if (this.Field2 == null)
                {
                    if (tuple.Field2 != null)
                    {
                        return false;
                    }
                }
                else if (!this.Field2.Equals(tuple.Field2))
                {
                    return false;
                }
                if (this.Field3 == null)
                {
                    if (tuple.Field3 != null)
                    {
                        return false;
                    }
                }
                else if (!this.Field3.Equals(tuple.Field3))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null fields hash as 0, and each step computes num * 33 (the shift plus add) XOR the next
        /// field hash. For field hashes 1, 2, 3 this gives 33 ^ 2 = 35, then 1155 ^ 3 = 1152.
        /// </summary>
        public override int GetHashCode()
        {
            int num = (this.Field1 != null) ? this.Field1.GetHashCode() : 0;
            int num2 = (this.Field2 != null) ? this.Field2.GetHashCode() : 0;
            num = ((num << 5) + num) ^ num2;
            num2 = (this.Field3 != null) ? this.Field3.GetHashCode() : 0;
            return (((num << 5) + num) ^ num2);
        }
    }
}
