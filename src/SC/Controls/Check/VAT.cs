/*
 * Holds zero, one or two tax letters, plus a flag that only the two-letter constructor sets.
 * Equality compares the count first and then the letters. For two letters the flag is compared as
 * well, and the letter order matters. ToString joins two letters with "," when the flag is set and
 * with "+" otherwise. The hash code is built from the same letters and flag that equality
 * compares.
 */
namespace SC.Controls.Check
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Helpers;

    internal sealed class VAT : IEnumerable<TaxLetter>, IEquatable<VAT>
    {
        /// <summary>
        /// Stays false unless set by the two-letter constructor; equality reads it only for two
        /// letters, while the hash reads it always.
        /// </summary>
        public readonly bool ПоследовательноеНачисление;
        private readonly TaxLetter[] items;

        public VAT()
        {
            items = new TaxLetter[0];
        }

        public VAT(TaxLetter VAT)
        {
            items = new[] { VAT };
        }

        public VAT(TaxLetter VAT1, TaxLetter VAT2, bool последовательноеНачисление)
        {
            // A pair made of the same letter twice is rejected, with the second argument named in
            // the exception.
            if (VAT1 == VAT2)
            {
                throw new ArgumentException("VAT2");
            }

            items = new[] { VAT1, VAT2 };
            ПоследовательноеНачисление = последовательноеНачисление;
        }

        public TaxLetter this[int index]
        {
            get { return items[index]; }
        }

        #region IEnumerable<TaxLetter> Members

        IEnumerator<TaxLetter> IEnumerable<TaxLetter>.GetEnumerator()
        {
            return items.AsEnumerable().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Lets a single TaxLetter be used wherever a VAT is expected, giving a one-letter VAT.
        /// </summary>
        public static implicit operator VAT(TaxLetter L)
        {
            return new VAT(L);
        }

        public int Count
        {
            get
            {
                if (items == null)
                    return 0;
                return items.Length;
            }
        }

        #region IEquatable<VAT> Members

        bool IEquatable<VAT>.Equals(VAT other)
        {
            if (ReferenceEquals(this, other))
                return true;
            if (Count != other.Count)
                return false;
            // Zero letters are always equal. One letter is compared with ==, and the flag can only
            // be false there. Two letters compare the flag and both positions, so (A,B) and (B,A)
            // differ. The default branch throws.
            switch (Count)
            {
                case 0:
                    return true;
                case 1:
                    return this[0] == other[0];
                case 2:
                    return ПоследовательноеНачисление == other.ПоследовательноеНачисление &&
                           items.SequenceEqual(other.items);
                default:
                    throw new InvalidOperationException("Сравнение не допускается");
            }
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj is VAT)
            {
                // Other VAT instances go to the typed comparison; anything else falls back to
                // object.Equals, which is reference equality.
                return ((IEquatable<VAT>)this).Equals((VAT)obj);
            }
            return base.Equals(obj);
        }

        public override string ToString()
        {
            if (items == null || items.Length == 0)
                return "";
            if (items.Length == 1)
                return items[0].ToString();
            // For letters A and B the result is "A,B" when the flag is set and "A+B" otherwise,
            // each letter rendered by its own ToString.
            if (ПоследовательноеНачисление)
                return "{0},{1}".FormatWith(items[0], items[1]);
            return "{0}+{1}".FormatWith(items[0], items[1]);
        }

        public override int GetHashCode()
        {
            int result = unchecked((int)0x78923423);
            for (int i = 0; i < items.Length; i++)
            {
                // Each letter's hash is XORed with its index, and the flag is mixed in after the
                // loop; equal VATs hold the same letters at the same positions with the same flag,
                // so they hash alike.
                result ^= (items[i].GetHashCode() ^ i.GetHashCode());
            }
            result ^= ПоследовательноеНачисление.GetHashCode();
            return result;
        }
    }
}
