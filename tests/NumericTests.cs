/*
 * Evaluates formula text numerically and compares the formatted result. The cases cover every
 * numeric catalog example, matrix and complex arithmetic, the operator set, number formatting and
 * error messages. Each evaluation parses the text into terms, runs it against a new empty Store
 * and formats the value back into text. Matrices are written mat(elements; rows; cols) with
 * elements row by row: mat(1;2;3;4;2;2) is [[1,2],[3,4]], which is why transpose gives
 * mat(1;3;2;4;2;2).
 */
using System;
using System.Linq;
using System.Numerics;
using TalviMex.Math;
using Xunit;

namespace TalviMex.Tests
{
    public class NumericTests
    {
        /// <summary>
        /// M33 is [[1,2,3],[4,5,6],[7,8,9]] and M23 is its first two rows. A is [[1,2],[3,4]], S is
        /// a 3×3 matrix and V is the column 7, −1, 2.
        /// </summary>
        private const string M33 = "mat(1;2;3;4;5;6;7;8;9;3;3)", M23 = "mat(1;2;3;4;5;6;2;3)";
        private const string A = "mat(1;2;3;4;2;2)", S = "mat(3;0;-5;1;3;0;0;2;1;3;3)", V = "mat(7;-1;2;3;1)";
        /// <summary>
        /// The shared argument tail for the three interpolation functions: two 3×1 columns and the
        /// point 1.5. With x = 1,2,3 and y = 2,3,4 every method gives 2.5.
        /// </summary>
        private const string Interp = "(mat(1;2;3;3;1);mat(2;3;4;3;1);1.5)";

        /// <summary>
        /// The Store is passed by ref, so evaluation may replace it. A new one per call keeps
        /// variables from carrying over between cases.
        /// </summary>
        private static Value Calc(string text)
        {
            Store store = new Store();
            return Decision.NumericCalculation(Converter.ToTerms(text), ref store).Value;
        }

        private static string Eval(string text)
        {
            // Formats with 4 decimal places and threshold 15, so 2/3 prints as 0.6667.
            return Converter.ToText(Calc(text).ToTerms(4, 15));
        }

        /// <summary>
        /// Each numeric catalog example with its preview, plus tanh, arcosh and round(x).
        /// </summary>
        [Theory]
        [InlineData("sin(1)", "0.8415")]
        [InlineData("cos(1)", "0.5403")]
        [InlineData("tan(1)", "1.5574")]
        [InlineData("cot(1)", "0.6421")]
        [InlineData("sec(1)", "1.8508")]
        [InlineData("csc(1)", "1.1884")]
        [InlineData("arcsin(1)", "1.5708")]
        [InlineData("arccos(0)", "1.5708")]
        [InlineData("arctan(0)", "0")]
        [InlineData("arccot(0)", "1.5708")]
        [InlineData("arcsec(2)", "1.0472")]
        [InlineData("abs(-6)", "6")]
        [InlineData("sinh(0)", "0")]
        [InlineData("cosh(1)", "1.5431")]
        [InlineData("tanh(∞)", "1")]
        [InlineData("arcosh(1)", "0")]
        [InlineData("arsinh(0)", "0")]
        [InlineData("artanh(0)", "0")]
        [InlineData("sech(0)", "1")]
        [InlineData("coth(1)", "1.313")]
        [InlineData("csch(1)", "0.8509")]
        [InlineData("arsech(1)", "0")]
        [InlineData("log(10)", "1")]
        [InlineData("log(8;2)", "3")]
        [InlineData("gcd(20;10)", "10")]
        [InlineData("sqrt(16)", "4")]
        [InlineData("nthroot(8;3)", "2")]
        [InlineData("trace(mat(3;2;3;1;2;2))", "4")]
        [InlineData("sign(-1)", "-1")]
        [InlineData("det(mat(3;i;-5;1;3;i;i;2;1;3;3))", "-1+7·i")]
        [InlineData("rank(mat(4;2;2;3;2;2;3;2;2;3;3))", "2")]
        [InlineData("transpose(" + A + ")", "mat(1;3;2;4;2;2)")]
        [InlineData("inverse(" + A + ")", "mat(-2;1;1.5;-0.5;2;2)")]
        [InlineData("arg(3+3*i)", "0.7854")]
        [InlineData("element(" + M33 + ";2;2)", "5")]
        [InlineData("minor(" + M33 + ";1;2)", "-6")]
        [InlineData("cofactor(" + M33 + ";1;2)", "6")]
        [InlineData("mat(1;2;3;4;5;6;2;3)", "mat(1;2;3;4;5;6;2;3)")]
        [InlineData("matrix(1+2;-3-4;2;1)", "mat(3;-7;2;1)")]
        [InlineData("exp(1)", "2.7183")]
        [InlineData("erf(∞)", "1")]
        [InlineData("int(x;x;1;2)", "1.5")]
        [InlineData("col(" + M23 + ";1)", "mat(1;4;2;1)")]
        [InlineData("row(" + M23 + ";2)", "mat(4;5;6;1;3)")]
        [InlineData("element(mat(1;2;2;1);2)", "2")]
        [InlineData("resize(" + M23 + ";2;2)", "mat(1;2;4;5;2;2)")]
        [InlineData("rows(" + M23 + ")", "2")]
        [InlineData("cols(" + M23 + ")", "3")]
        [InlineData("complex(3;4)", "3+4·i")]
        [InlineData("polar(5;0.9273)", "3+4·i")]
        [InlineData("sum((1/{n!});n;0;25)", "2.7183")]
        [InlineData("product(n;n;1;5)", "120")]
        [InlineData("Re(5+i*2)", "5")]
        [InlineData("Im(5+i*2)", "2")]
        [InlineData("mean(mat(5;-6;5;3;1))", "1.3333")]
        [InlineData("floor(0)", "0")]
        [InlineData("norm1(mat(-1;2;-3;4;2;2))", "6")]
        [InlineData("norminf(mat(-1;2;-3;4;2;2))", "7")]
        [InlineData("submatrix(" + M33 + ";2;3;1;3)", "mat(4;5;6;7;8;9;2;3)")]
        [InlineData("ln(e)", "1")]
        [InlineData("round(e;2)", "2.72")]
        [InlineData("round(e)", "3")]
        [InlineData("combin(8;2)", "28")]
        [InlineData("identity(2)", "mat(1;0;0;1;2;2)")]
        [InlineData("max(" + M23 + ")", "6")]
        [InlineData("if(0≡1;1;0)", "0")]
        [InlineData("Gamma(10)", "362880")]
        [InlineData("solve(x^2+4*x;x)", "mat(-4;0;2;1)")]
        [InlineData("range(2;4)", "mat(2;3;4;3;1)")]
        [InlineData("lcm(3;5)", "15")]
        [InlineData("stack(mat(3;1;-2;1;3);mat(5;-6;5;-3;0;1;2;3))", "mat(3;1;-2;5;-6;5;-3;0;1;3;3)")]
        [InlineData("augment(mat(3;1;-2;3;1);mat(5;-6;5;-3;0;1;3;2))", "mat(3;5;-6;1;5;-3;-2;0;1;3;3)")]
        [InlineData("linterp" + Interp, "2.5")]
        [InlineData("cinterp" + Interp, "2.5")]
        [InlineData("pinterp" + Interp, "2.5")]
        [InlineData("eigenvals(" + A + ")", "mat(-0.3723;5.3723;2;1)")]
        [InlineData("normfro(" + A + ")", "5.4772")]
        [InlineData("median(" + V + ")", "2")]
        [InlineData("sortrows(" + S + ";1)", "mat(0;2;1;1;3;0;3;0;-5;3;3)")]
        [InlineData("sortcols(" + S + ";1)", "mat(-5;0;3;0;3;1;1;2;0;3;3)")]
        [InlineData("stdev(" + V + ")", "4.0415")]
        public void CatalogExamplesGiveTheirPreviews(string call, string preview)
        {
            // Each case is checked by its exact formatted text. For instance, minor(M33;1;2)
            // deletes row 1 and column 2, leaving [[4,6],[7,9]] with determinant 36−42 = −6. The
            // cofactor then multiplies by (−1)^(1+2), giving 6.
            Assert.Equal(preview, Eval(call));
        }

        [Fact]
        public void RandomAndEigenvectorsFitTheirRanges()
        {
            double r = Calc("random(10)").Number.Real;
            // random(10) must lie in [0, 10). The upper bound is pulled in slightly so that
            // exactly 10 fails.
            Assert.InRange(r, 0, 10 - 1e-12);
            Complex[] v = Calc("eigenvecs(" + A + ")").Matrix.ToRowMajorArray();
            // Only rounded magnitudes and relative signs are checked, and both stay the same if a
            // whole column is negated. In row-major order, v[0] and v[2] form the first column and
            // must differ in sign. v[1] and v[3] form the second and must agree.
            Assert.Equal(new[] { 0.8246, 0.416, 0.5658, 0.9094 }, v.Select(z => System.Math.Round(z.Magnitude, 4)));
            Assert.True(v[0].Real * v[2].Real < 0 && v[1].Real * v[3].Real > 0);
        }

        [Theory]
        [InlineData("mat(1;2;3;4;2;2)*mat(1;1;2;1)", "mat(3;7;2;1)")]
        [InlineData("mat(1;2;3;4;2;2)+mat(1;1;1;1;2;2)-mat(2;2;2;2;2;2)", "mat(0;1;2;3;2;2)")]
        [InlineData("2*mat(1;i;2;1)/4", "mat(0.5;0.5·i;2;1)")]
        [InlineData("(1+2*i)*(3-i)", "5+5·i")]
        [InlineData("(-8)^(1/3)", "1+1.7321·i")]
        [InlineData("arccos(2)", "1.317·i")]
        [InlineData("i^2+3!", "5")]
        public void EvaluatesMatrixAndComplexArithmetic(string text, string result)
        {
            // (−8)^(1/3) gives the complex root 1+1.7321·i, not −2. arccos(2) gives the imaginary
            // value 1.317·i rather than an error.
            Assert.Equal(result, Eval(text));
        }

        /// <summary>
        /// The operator dialog's comparison, bitwise, remainder, unary plus and matrix power operators.
        /// </summary>
        [Theory]
        [InlineData("3<4", "1")]
        [InlineData("3>4", "0")]
        [InlineData("4≤3", "0")]
        [InlineData("3≥3", "1")]
        [InlineData("3≠4", "1")]
        [InlineData("if(" + A + "≠" + A + ";2;3)", "3")]
        [InlineData("5|3", "7")]
        [InlineData("5¤3", "6")]
        [InlineData("5&3", "1")]
        [InlineData("~5", "-6")]
        [InlineData("7%3", "1")]
        [InlineData("+3", "3")]
        [InlineData(A + "^2", "mat(7;10;15;22;2;2)")]
        [InlineData(A + "^-1", "mat(-2;1;1.5;-0.5;2;2)")]
        public void EvaluatesComparisonBitwiseAndMatrixPowerOperators(string text, string result)
        {
            // Bitwise cases: 5|3 is 101|011 = 111 = 7, 5¤3 is 110 = 6 and 5&3 is 001 = 1. ~5 is −6
            // in two's complement. Comparing A with itself by ≠ is false, so if picks 3, and A^-1
            // equals inverse(A).
            Assert.Equal(result, Eval(text));
        }

        [Theory]
        [InlineData("2/3", 4, 15, "0.6667")]
        [InlineData("-0.00001", 4, 15, "0")]
        [InlineData("10^15-1", 4, 15, "999999999999999")]
        [InlineData("-2.5*10^20", 4, 15, "-2.5·10^20")]
        [InlineData("1234.5678*(1+i)", 2, 3, "1.23·10^3+1.23·10^3·i")]
        [InlineData("99999.9", 2, 3, "1·10^5")]
        [InlineData("3-4*i", 4, 15, "3-4·i")]
        [InlineData("-1+i", 4, 15, "-1+i")]
        [InlineData("-i", 4, 15, "-i")]
        [InlineData("-2*i", 4, 15, "-2·i")]
        public void FormatsRoundedNumbers(string text, int places, int threshold, string result)
        {
            // Places and threshold decide when scientific form is used. With 2 places and
            // threshold 3, 1234.5678 becomes 1.23·10^3 and 99999.9 rounds up to 1·10^5. With 4 and
            // 15, −0.00001 rounds to 0, while 10^15−1 still prints in full.
            Assert.Equal(result, Converter.ToText(Calc(text).ToTerms(places, threshold)));
        }

        [Theory]
        [InlineData("mat(1;2;3;2;2)", "3 elements for a 2×2 matrix")]
        [InlineData("foo(1)", "Unknown function 'foo'")]
        [InlineData("sin(1;2)", "'sin' takes 1 argument, not 2")]
        [InlineData("log(1;2;3)", "'log' takes 1 or 2 arguments, not 3")]
        [InlineData("mat(1;2;2;1)+mat(1;2;1;2)", "sizes 2×1 and 1×2")]
        [InlineData("mat(1;2;2;1)*mat(1;2;2;1)", "sizes 2×1 and 2×1")]
        [InlineData("y+1", "Unknown name 'y'")]
        [InlineData("i<1", "A real number is expected")]
        [InlineData("2.5|1", "An integer is expected, not 2.5")]
        [InlineData(A + "^0.5", "An integer is expected, not 0.5")]
        [InlineData(M23 + "^2", "Only a square matrix has powers, not a 2×3 one")]
        [InlineData("2^" + A, "A number is expected, not a 2×2 matrix")]
        public void RejectsBadFormulas(string text, string message)
        {
            // Any exception type is accepted, and only part of the message must match.
            // mat(1;2;2;1) is a 2×1 column, so the product case reports both operands' sizes.
            Assert.Contains(message, Assert.ThrowsAny<Exception>(() => Calc(text)).Message);
        }
    }
}
