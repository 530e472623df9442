/*
 * Runs expressions through the symbolic evaluator with a new Store and compares the printed
 * result. The cases cover simplification, differentiation, factoring, numerators, sorting and
 * exact evaluation of calls. Results stay exact: fractions print as 13/2, and a call with no exact
 * value, such as sin(1), is kept as written.
 */
using TalviMex.Math;
using Xunit;

namespace TalviMex.Tests
{
    public class SymbolicTests
    {
        private static string Symbolic(string text)
        {
            Store store = new Store();
            return Converter.ToText(Decision.SymbolicCalculation(Converter.ToTerms(text), ref store));
        }

        [Theory]
        [InlineData("x^1+0", "x")]
        [InlineData("1*x-0", "x")]
        [InlineData("0+x/1", "x")]
        [InlineData("x^0+2*3-1/2", "13/2")]
        [InlineData("x*(3*y)*2", "6·x·y")]
        [InlineData("a+(-2)*b", "a-2·b")]
        [InlineData("x+x-y/y", "2·x-1")]
        [InlineData("(4*x)/(6*y)", "2·x/(3·y)")]
        public void Simplifies(string text, string result)
        {
            // x^0+2*3-1/2 becomes 1+6−1/2 = 13/2 as an exact fraction. In (4*x)/(6*y) the common
            // factor 2 cancels.
            Assert.Equal(result, Symbolic(text));
        }

        [Theory]
        [InlineData("diff(x^2;x)", "2·x")]
        [InlineData("diff(3*x^2+y*x;x)", "6·x+y")]
        [InlineData("diff(x/y;y)", "-x/y^2")]
        [InlineData("diff(x*sin(x);x)", "sin(x)+x·cos(x)")]
        [InlineData("diff(ln(cos(x));x)", "-sin(x)/cos(x)")]
        [InlineData("diff(2^x;x)", "2^x·ln(2)")]
        public void Differentiates(string text, string result)
        {
            // The chain rule gives −sin(x)/cos(x) for ln(cos(x)), printed as a quotient and not
            // rewritten as a tangent.
            Assert.Equal(result, Symbolic(text));
        }

        [Theory]
        [InlineData("factor(a^2-b^2)", "(a-b)·(a+b)")]
        [InlineData("factor(6*x+4)", "2·(3·x+2)")]
        [InlineData("factor(4*a^2-b^2/9)", "(2·a-b/3)·(2·a+b/3)")]
        [InlineData("factor(-4+9*x^4)", "(3·x^2-2)·(3·x^2+2)")]
        [InlineData("factor(2*x^4-2)", "2·(x-1)·(x+1)·(x^2+1)")]
        public void Factors(string text, string result)
        {
            // For 2*x^4-2 the constant 2 comes out first. Then x^4−1 splits as (x^2−1)(x^2+1), and
            // x^2−1 as (x−1)(x+1).
            Assert.Equal(result, Symbolic(text));
        }

        [Theory]
        [InlineData("numer(a/b+c)", "a+b·c")]
        [InlineData("numer(1/x-y^-2)", "y^2-x")]
        public void TakesNumerator(string text, string result)
        {
            // Terms are brought over a common denominator and only its numerator is kept: a/b+c
            // becomes (a+b·c)/b, leaving a+b·c.
            Assert.Equal(result, Symbolic(text));
        }

        [Fact]
        public void SortsByValueKeepingElementsExact()
        {
            // sqrt(3), about 1.73, sorts between −6 and 5 yet is printed unevaluated.
            Assert.Equal("mat(-6;sqrt(3);5;3;1)", Symbolic("sort(mat(5;-6;sqrt(3);3;1))"));
        }

        [Theory]
        [InlineData("tanh(∞)", "1")]
        [InlineData("arcosh(1)", "0")]
        [InlineData("round(e)", "3")]
        [InlineData("abs(-3/4)", "3/4")]
        [InlineData("sin(1)", "sin(1)")]
        [InlineData("sin(x+0)", "sin(x)")]
        public void EvaluatesCallsWithExactValues(string text, string result)
        {
            Assert.Equal(result, Symbolic(text));
        }
    }
}
