/*
 * Holds one register-totals record (operation type, currency, rate, timestamp, count and two sums)
 * and turns it into a fixed-width RESP command text. The conversion subclass adds a second
 * currency and a fee, which it also writes out, and it pins the type to Convertion.
 */
using System;

namespace SC.CurrencyExchange
{
    public class RegisterTotalsOperation
    {
        public RegisterTotalsOperation()
        {
            this.Count = 1;
            this.DateTime = System.DateTime.Now;
        }

        public RegisterTotalsOperation(OperationType value) : this()
        {
            this.OperationType = value;
        }

        public virtual OperationType OperationType { get; set; }

        public int? CurrencyCode { get; set; }

        public virtual int? CurrencyCode2 { get { return null; } set { } }

        /// <summary>Like CurrencyCode2: always 0 in the base class.</summary>
        public virtual decimal Fee { get { return 0; } set { } }

        public decimal? Rate { get; set; }

        public DateTime DateTime { get; set; }

        public int Count { get; set; }

        public decimal? SumF { get; set; }

        public decimal? SumN { get; set; }

        public override string ToString()
        {
            return OperationType.ToString();
        }

        internal virtual string ToCommand()
        {
            // CurrencyCode, Rate, SumF and SumN must all be set before this runs. Rate is scaled
            // by 10^8 and the sums by 100 before cutting to long, so a Rate of 1.5 becomes
            // 000150000000 and a SumF of 12.34 becomes 0000001234.
            return "RESP{0:D1}{1:D3}{2:D12}{3:yyyyMMddHHmm}{4:D4}{5:D10}{6:D10}".FormatWith((int)OperationType, CurrencyCode.Value, (long)(Rate * 100000000m), DateTime, Count, (long)(SumF * 100m), (long)(SumN * 100m));
        }

        /// <summary>
        /// This is null when SumF, Rate or SumN is missing. Otherwise SumF times Rate is rounded to
        /// cents away from zero and compared with SumN, so 10 × 0.1255 = 1.255 rounds to 1.26.
        /// </summary>
        public bool? IsValid { get { return SumF != null && Rate!= null && SumN != null ? (decimal?)Math.Round(SumF.Value * Rate.Value, 2, MidpointRounding.AwayFromZero) == SumN && SumN != null : (bool?)null; } }
    }

    public class RegisterTotalsOperationEx : RegisterTotalsOperation
    {
        public RegisterTotalsOperationEx() : base(OperationType.Convertion)
        {
        }

        public override decimal Fee { get; set; }

        internal override string ToCommand()
        {
            // The fields here are the currency, rate, time, count, second currency and then SumF,
            // SumN and Fee, each sum scaled to cents.
            return "RESP6{1:D3}{2:D12}{3:yyyyMMddHHmm}{4:D4}{5:D3}{6:D10}{7:D10}{8:D10}".FormatWith(6, CurrencyCode.Value, (long)(Rate * 100000000m), DateTime, Count, CurrencyCode2.Value, (long)(SumF * 100m), (long)(SumN * 100m), (long)(Fee * 100m));
        }

        public override int? CurrencyCode2
        {
            get;
            set;
        }


        public override OperationType OperationType
        {
            get
            {
                return OperationType.Convertion;
            }
            set
            {
                // Setting any other type throws, so the type of this object can't be changed.
                if (value != OperationType.Convertion) throw new ArgumentException();
                base.OperationType = OperationType.Convertion;
            }
        }
    }
}
