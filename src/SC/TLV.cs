/*
 * Represents a tag with an optional byte value carried in "MDMD" text. ToMDMD writes the tag and
 * length as two hex digits each, followed by the value bytes as hex. The string constructor reads
 * the same layout with or without the "MDMD" prefix, and it checks the total length before
 * decoding the bytes. The message constructors pass their text through to that parser.
 */
namespace SC
{
    using System;
    using System.Globalization;
    using Brivato.EKKR;

    using NLog;
    using Helpers;

    internal class TLV
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public TLV(int tag, byte[] value = null)
        {
            Tag = tag;
            Value = value;
        }

        public int Tag { get; private set; }

        public int Length
        {
            get
            {
                if (Value == null)
                    return 0;
                return Value.Length;
            }
        }

        public byte[] Value { get; private set; }

        public string ToMDMD()
        {
            // The checked casts throw OverflowException for a tag or value length above 255. For
            // example, tag 0x1F with bytes 01 and AB gives "MDMD1F0201AB".
            var tag8 = checked((byte)Tag);
            var length8 = checked((byte)(Value == null ? 0 : Value.Length));
            var val = Value == null ? "" : BitConverter.ToString(Value).Replace("-", "");
            return "MDMD{0:X2}{1:X2}{2}".FormatWith(tag8, length8, val);
        }

        public TLV(string mdmd)
        {
            // Skipping the four-character prefix lets bare and prefixed text parse alike.
            int offset = mdmd.StartsWith("MDMD") ? 4 : 0;

            // At least four characters must follow the prefix, for the tag and length digits.
            if (mdmd.Length < offset + 4)
            {
                logger.Error("Получен слишком короткий ответ на команду MDMD: {0}", mdmd);
                throw new InvalidOperationException("Некорректный ответ на команду MDMD");
            }
            Tag = int.Parse(mdmd.Substring(offset, 2), NumberStyles.HexNumber);
            int length = int.Parse(mdmd.Substring(offset + 2, 2), NumberStyles.HexNumber);

            // The text must either end right after the value or carry exactly four more
            // characters, which are not parsed. For example, "MDMD1F0201AB" has 4+2+2+4 = 12
            // characters, and 16 are also accepted.
            if (mdmd.Length != offset + 2 + 2 + length * 2 &&
                mdmd.Length != offset + 2 + 2 + length * 2 + 4)
            {
                logger.Error("Получен ответ на команду MDMD некорректной длины: {0}", mdmd);
                throw new InvalidOperationException("Некорректный ответ на команду MDMD");
            }

            var val = new byte[length];
            for (int i = 0; i < length; i++)
            {
                // Non-hex characters make int.Parse or byte.Parse throw FormatException rather
                // than the InvalidOperationException used above.
                val[i] = byte.Parse(mdmd.Substring(offset + 4 + 2 * (i) + 0, 2), NumberStyles.HexNumber);
            }
            Value = val;
        }

        public TLV(ResponseMessage mdmd)
            : this(mdmd.Text)
        {
        }

        public TLV(ResponseMessageList answer_to_mdmd)
            : this(extract_mdmd(answer_to_mdmd))
        {
        }

        private static ResponseMessage extract_mdmd(ResponseMessageList answer)
        {
            if (answer.ContainsMessageStartsWith("MDMD"))
            {
                return answer.GetMessageStartsWith("MDMD");
            }
            else
            {
                // A reply with no message starting with "MDMD" fails here, before any parsing is
                // tried.
                throw new BadMDMDAnswerException(null);
            }
        }
    }
}
