/*
 * Checks that a caching list enumerated twice at once, one loop inside the other, gives all items
 * to both loops.
 */
using System.Linq;
using Helpers;
using Xunit;

namespace SC.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void A_caching_list_enumerated_inside_itself_gives_every_item_to_both_loops()
        {
            // Select makes the source a lazy sequence, so the list must cache as it goes.
            var list = new[] { 1, 2, 3 }.Select(x => x).ToCachingList();
            var pairs = (from a in list from b in list select a * 10 + b).ToList();
            Assert.Equal(new[] { 11, 12, 13, 21, 22, 23, 31, 32, 33 }, pairs);
        }
    }
}
