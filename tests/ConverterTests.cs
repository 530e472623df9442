/*
 * Tests the formula converter in both directions and the math region that shows a formula with its
 * result. Parsed text is compared as space-joined postfix terms, malformed text must raise
 * FormatException, and terms written back must keep only the brackets their priorities need.
 */
using System;
using TalviMex.Control;
using TalviMex.Math;
using Xunit;

namespace TalviMex.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Unary minus binds looser than ^ yet applies inside an exponent, ← groups to the right
        /// and - to the left, braces act as brackets, · is multiplication, and a unary plus stays
        /// as its own operator.
        /// </summary>
        [Theory]
        [InlineData("1+2*3", "1 2 3 * +")]
        [InlineData("-2^2", "2 2 ^ -")]
        [InlineData("2^-1*3", "2 1 - ^ 3 *")]
        [InlineData("a←b←c", "a b c ← ←")]
        [InlineData("a-b-c", "a b - c -")]
        [InlineData("(1/{n!})", "1 n ! /")]
        [InlineData("f(a;b+c)+g()", "a b c + f g +")]
        [InlineData("x≤1&~y|z", "x 1 ≤ y ~ & z |")]
        [InlineData("+a·b", "a + b *")]
        public void ParsesIntoPostfixByPriority(string text, string postfix)
        {
            // The cast makes string.Join write each term through its own text.
            Assert.Equal(postfix, string.Join(" ", (object[])Converter.ToTerms(text)));
        }

        /// <summary>
        /// Each case is broken in one way: a missing operand, unbalanced or mismatched brackets, a
        /// separator outside a call, an empty argument, two numbers side by side, or an unknown
        /// sign.
        /// </summary>
        [Theory]
        [InlineData("2+")]
        [InlineData("(1+2")]
        [InlineData("1+2)")]
        [InlineData("(1+2}")]
        [InlineData("1;2")]
        [InlineData("f(1;)")]
        [InlineData("2 3")]
        [InlineData("1$2")]
        public void RejectsMalformedText(string text)
        {
            Assert.Throws<FormatException>(() => Converter.ToTerms(text));
        }

        /// <summary>
        /// Braces come back as parentheses, and brackets stay only where priority or a negative
        /// exponent needs them.
        /// </summary>
        [Theory]
        [InlineData("(a-b)*(a+b)", "(a-b)·(a+b)")]
        [InlineData("a-(b-c)+(d+e)", "a-(b-c)+(d+e)")]
        [InlineData("-(x+1)+2^-1", "-(x+1)+2^(-1)")]
        [InlineData("(2^3)^4+2^3^4", "(2^3)^4+2^3^4")]
        [InlineData("{n+1}!+mat(1;-2;2;1)", "(n+1)!+mat(1;-2;2;1)")]
        public void WritesTermsBackWithTheBracketsTheyNeed(string text, string written)
        {
            Assert.Equal(written, Converter.ToText(Converter.ToTerms(text)));
        }

        [Fact]
        public void MathRegionDrawsTheFormulaWithItsResultUntilNewTermsAreSet()
        {
            MathRegion region = new MathRegion();
            // A numeric result is joined with =, and under symbolic optimization the same pair is
            // shown with →.
            region.Action(Converter.ToTerms("sin(1)"), Converter.ToTerms("0.8415"), CalculateType.Numeric);
            Assert.Equal("sin(1) = 0.8415", region.Text);
            region.Optimization = OptimizationType.Symbolics;
            Assert.Equal("sin(1) → 0.8415", region.Text);
            // Setting new terms drops the old result from the text.
            region.Terms = Converter.ToTerms("x!");
            Assert.Equal("x!", region.Text);
            // Drawing must yield a bitmap of real width.
            Assert.True(region.DrawToBitmap().Width > 10);
        }
    }
}
