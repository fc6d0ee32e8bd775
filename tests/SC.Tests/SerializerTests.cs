/*
 * Declares a reply layout with field attributes and checks that Serializer builds the command text
 * and reads typed fields from a reply string.
 */
using System;
using Brivato.EKKR;
using Xunit;

namespace SC.Tests
{
    [EkkrCommand("TEST{0:D2}")]
    public interface ITestReply
    {
        [Field(1, 2)] int A { get; }
        [Fields(3, 5, 2)] int[] B { get; }
        [Field(6, 5, 2)] decimal C { get; }
        [Field(7, 3, Trim = true), UnusedField(2, 3)] string D { get; }
        [Field(8, 8, CustomConverter = typeof(FromHexTo<uint>))] uint E { get; }
        [Field(9, 4, CustomConverter = typeof(FromHexTo<int>))] long F { get; }
    }

    public class SerializerTests
    {
        [Fact]
        public void Fields_follow_one_another_in_number_order()
        {
            // The format TEST{0:D2} pads 7 to 07.
            Assert.Equal("TEST07", Serializer.GetEkkrCommand<ITestReply>(7));
            // After skipping 4 characters, the reply splits as 12 | xxx (unused) | 01 02 03 |
            // 12345 | "ab " | 0000FF10 | 1A2B. That gives A, the three elements of B, C with two
            // decimals, D trimmed, and E and F read as hex.
            var reply = Serializer.Unserialize<ITestReply>("TEST12xxx01020312345ab 0000FF101A2B", 4);
            Assert.Equal(12, reply.A);
            Assert.Equal(new[] { 1, 2, 3 }, reply.B);
            Assert.Equal(123.45m, reply.C);
            Assert.Equal("ab", reply.D);
            Assert.Equal(0xFF10u, reply.E);
            Assert.Equal(0x1A2BL, reply.F);
        }

        [Fact]
        public void A_short_reply_fails_on_the_missing_field()
        {
            // The reply ends after four of C's five digits. A still reads, and the error naming C
            // appears only when C is read.
            var reply = Serializer.Unserialize<ITestReply>("TEST12xxx0102031234", 4);
            Assert.Equal(12, reply.A);
            Assert.Contains("'C'", Assert.Throws<InvalidOperationException>(() => reply.C).Message);
        }
    }
}
