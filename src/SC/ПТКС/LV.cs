using System;

namespace SC.ПТКС
{
    /// <summary>A text field of the ПТКС commands: its length in two digits, then the text.</summary>
    class LV
    {
        readonly string value;

        LV(string value)
        {
            this.value = value ?? "";
            if (this.value.Length > 99)
                throw new InvalidOperationException("Поле длиннее 99 символов: " + value);
        }

        public static explicit operator LV(string value)
        {
            return new LV(value);
        }

        public override string ToString()
        {
            return value.Length.ToString("D2") + value;
        }

        /// <summary>Reads the field at pos and moves pos past it.</summary>
        public static string Read(string s, ref int pos)
        {
            var length = int.Parse(s.Substring(pos, 2));
            var result = s.Substring(pos + 2, length);
            pos += 2 + length;
            return result;
        }
    }

    /// <summary>How a sum of a transfer is taxed; the digit PSUM sends.</summary>
    enum VATMode
    {
        Без_налога = 0,
        Вложеный = 1,
        Наложеный = 2
    }
}
