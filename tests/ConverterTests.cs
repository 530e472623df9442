using TalviMex.Math;
using Xunit;

namespace TalviMex.Tests
{
    public class ConverterTests
    {
        [Theory]
        [InlineData("1+2*3", "1 2 3 * +")]
        [InlineData("-2^2", "2 2 ^ -")]
        [InlineData("2^-1*3", "2 1 - ^ 3 *")]
        [InlineData("a←b←c", "a b c ← ←")]
        [InlineData("(1/{n!})", "1 n ! /")]
        [InlineData("f(a;b+c)", "a b c + f")]
        public void ParsesIntoPostfixByPriority(string text, string postfix)
        {
            Assert.Equal(postfix, string.Join(" ", (object[])Converter.ToTerms(text)));
        }
    }
}
