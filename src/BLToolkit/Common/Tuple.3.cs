/*
 * Immutable four-field value tuple: equality compares the fields pairwise and the hash folds their
 * hashes in field order, so tuples that Equals accepts get the same hash when each field type's
 * Equals and GetHashCode agree.
 */
namespace BLToolkit.Common
{
    using System;

    [Obsolete("Use System.Tuple")]
    public struct Tuple<T1, T2, T3, T4>
    {
        public readonly T1 Field1;
        public readonly T2 Field2;
        public readonly T3 Field3;
        public readonly T4 Field4;
        /// <summary>
        /// Stores the arguments as given; since the fields are readonly, a tuple never changes
        /// after construction.
        /// </summary>
        public Tuple(T1 field1, T2 field2, T3 field3, T4 field4)
        {
            this.Field1 = field1;
            this.Field2 = field2;
            this.Field3 = field3;
            this.Field4 = field4;
        }

        /// <summary>
        /// Matches only a boxed tuple with the same four type arguments, so null or a tuple of
        /// other arity or types returns false. For each field, null equals only null; otherwise
        /// that field's Equals(object) decides. Checks run from Field1 to Field4 and stop at the
        /// first mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Tuple<T1, T2, T3, T4>)
            {
                Tuple<T1, T2, T3, T4> tuple = (Tuple<T1, T2, T3, T4>) obj;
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
                if (this.Field4 == null)
                {
                    if (tuple.Field4 != null)
                    {
                        return false;
                    }
                }
                else if (!this.Field4.Equals(tuple.Field4))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starting from Field1's hash, each later field folds in as num * 33 XOR its hash, with
        /// null counting as 0. For hashes 1, 0, 0, 0 the result goes 1, 33, 1089, 35937, so the
        /// same values in another field order hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            int num = (this.Field1 != null) ? this.Field1.GetHashCode() : 0;
            int num2 = (this.Field2 != null) ? this.Field2.GetHashCode() : 0;
            num = ((num << 5) + num) ^ num2;
            num2 = (this.Field3 != null) ? this.Field3.GetHashCode() : 0;
            num = ((num << 5) + num) ^ num2;
            num2 = (this.Field4 != null) ? this.Field4.GetHashCode() : 0;
            return (((num << 5) + num) ^ num2);
        }
    }
}
