using System.Text;

namespace Brivato.EKKR
{
    /// <summary>
    /// Обеспечивает кодирование через Code Page 866
    /// </summary>
    public class Brivato_CP866Encoding : Encoding
    {
        /// <summary>
        /// Shared by all instances; every override below forwards to it.
        /// </summary>
        static readonly Encoding cp866 = Encoding.GetEncoding(866);

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return cp866.GetByteCount(chars, index, count);
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return cp866.GetCharCount(bytes, index, count);
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {

            // The check looks at the whole chars array, not only the given range. So the patch
            // loop runs only when one of the two letters occurs somewhere in the array; otherwise
            // the output stays exactly as code page 866 produced it.
            bool handle_magic_i = System.Array.IndexOf(chars, 'І') >= 0 || System.Array.IndexOf(chars, 'і') >= 0;

            int count = cp866.GetBytes(chars, charIndex, charCount, bytes, byteIndex);

            if (handle_magic_i) {
                // Code page 866 is single-byte, so the character at charIndex + i maps to the byte
                // at byteIndex + i. For example, І at charIndex + 2 overwrites bytes[byteIndex +
                // 2] with 'I'.
                for (int i = 0; i < charCount; i++) {
                    switch (chars[charIndex + i]) {
                        case 'І': bytes[byteIndex + i] = (byte)'I'; break; //magic: І -> I
                        case 'і': bytes[byteIndex + i] = (byte)'i'; break; //magic: і -> i
                    }
                }
            }
            return count;
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            return cp866.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
        }

        public override int GetMaxByteCount(int charCount)
        {
            return cp866.GetMaxByteCount(charCount);
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return cp866.GetMaxCharCount(byteCount);
        }
    }
}
