/*
 * Implements the built-in functions that NumericEvaluator calls after evaluating all arguments,
 * and the value conversions its operators use. CheckArguments has to run before Call, because Call
 * indexes its argument array without checking its length. Call first tries the elementary
 * functions of one number. It then tries functions of numbers or vectors, then functions that need
 * a matrix, then those that need a square matrix; each stage sees only names the earlier ones
 * left. Num, Real, Int, Count and Index convert a Value to the needed kind, or throw an
 * ArgumentException with a readable message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Statistics;

namespace TalviMex.Math
{
    /// <summary>
    /// The built-in functions of numeric evaluation whose arguments are evaluated first.
    /// </summary>
    internal static class NumericFunctions
    {
        /// <summary>
        /// Argument counts of each function; mat and matrix take any count from 3.
        /// </summary>
        private static readonly Dictionary<string, int[]> Counts =
            ("sin cos tan cot sec csc arcsin arccos arctan arccot arcsec abs sinh cosh tanh arcosh arsinh artanh sech "
            + "coth csch arsech sqrt trace sign det rank transpose inverse arg exp erf rows cols Re Im mean floor norm1 "
            + "norminf ln identity max Gamma random eigenvals eigenvecs normfro median stdev log/1/2 gcd/2 "
            + "nthroot/2 element/2/3 minor/3 cofactor/3 int/4 col/2 row/2 resize/3 complex/2 polar/2 sum/4 product/4 "
            + "submatrix/5 round/1/2 combin/2 if/3 solve/2 lcm/2 stack/2 augment/2 linterp/3 cinterp/3 pinterp/3 "
            + "sortrows/2 sortcols/2 range/2").Split(' ').Select(s => s.Split('/'))
            .ToDictionary(s => s[0], s => s.Length == 1 ? new[] { 1 } : s.Skip(1).Select(int.Parse).ToArray());

        /// <summary>
        /// Functions of one number, each as its real form (used where it gives a number) and
        /// its complex form.
        /// </summary>
        private static readonly Dictionary<string, (Func<double, double> Real, Func<Complex, Complex> Complex)> Elementary =
            new Dictionary<string, (Func<double, double>, Func<Complex, Complex>)>
        {
            { "sin", (Trig.Sin, Trig.Sin) }, { "cos", (Trig.Cos, Trig.Cos) }, { "tan", (Trig.Tan, Trig.Tan) },
            { "cot", (Trig.Cot, Trig.Cot) }, { "sec", (Trig.Sec, Trig.Sec) }, { "csc", (Trig.Csc, Trig.Csc) },
            { "arcsin", (Trig.Asin, Trig.Asin) }, { "arccos", (Trig.Acos, Trig.Acos) }, { "arctan", (Trig.Atan, Trig.Atan) },
            { "arccot", (Trig.Acot, Trig.Acot) }, { "arcsec", (Trig.Asec, Trig.Asec) },
            { "sinh", (Trig.Sinh, Trig.Sinh) }, { "cosh", (Trig.Cosh, Trig.Cosh) }, { "tanh", (Trig.Tanh, Trig.Tanh) },
            { "arcosh", (Trig.Acosh, Trig.Acosh) }, { "arsinh", (Trig.Asinh, Trig.Asinh) }, { "artanh", (Trig.Atanh, Trig.Atanh) },
            { "sech", (Trig.Sech, Trig.Sech) }, { "coth", (Trig.Coth, Trig.Coth) }, { "csch", (Trig.Csch, Trig.Csch) },
            { "arsech", (Trig.Asech, Trig.Asech) }, { "sqrt", (System.Math.Sqrt, Complex.Sqrt) },
            { "exp", (System.Math.Exp, Complex.Exp) }, { "ln", (System.Math.Log, Complex.Log) }
        };

        private static readonly MatrixBuilder<Complex> Build = Matrix<Complex>.Build;
        /// <summary>
        /// One generator serves every call to random, so successive calls draw successive values
        /// from it.
        /// </summary>
        private static readonly Random Random = new Random();

        /// <summary>
        /// Throws when name is no function or does not take count arguments.
        /// </summary>
        public static void CheckArguments(string name, int count)
        {
            // mat and matrix accept any count from 3, for the elements followed by rows and cols;
            // for fewer arguments the message names 3. Other names use Counts, where 'name/2/3'
            // allows 2 or 3 arguments and a bare name allows 1.
            int[] counts;
            if (name == "mat" || name == "matrix")
                counts = count >= 3 ? new[] { count } : new[] { 3 };
            else if (!Counts.TryGetValue(name, out counts))
                throw new ArgumentException("Unknown function '" + name + "'.");
            // For example: 'gcd' takes 2 arguments, not 3.
            if (!counts.Contains(count))
                throw new ArgumentException("'" + name + "' takes " + string.Join(" or ", counts) + (counts.SequenceEqual(new[] { 1 }) ? " argument" : " arguments") + ", not " + count + ".");
        }

        public static Value Call(string name, Value[] a)
        {
            (Func<double, double> Real, Func<Complex, Complex> Complex) f;
            // Elementary functions take one number, and a matrix argument throws in Num.
            if (Elementary.TryGetValue(name, out f))
                return new Value(Apply(f, Num(a[0])));
            Matrix<Complex> m = a[0].IsMatrix ? a[0].Matrix : null;
            double[] x;
            int i, j;
            switch (name)
            {
                case "mat":
                case "matrix":
                    // The last two arguments give the size and the rest are elements in row-major
                    // order. mat(1;2;3;4;2;2) has n = 4, rows = 2 and cols = 2, and builds
                    // [[1,2],[3,4]]; n must equal rows·cols exactly.
                    int n = a.Length - 2, rows = Int(a[n]), cols = Int(a[n + 1]);
                    if (rows < 1 || cols < 1 || n != rows * cols)
                        throw new ArgumentException(name + " lists " + n + " elements for a " + rows + "×" + cols + " matrix.");
                    return new Value(Build.DenseOfRowMajor(rows, cols, a.Take(n).Select(Num)));
                case "log":
                    Complex ln = Apply(Elementary["ln"], Num(a[0]));
                    // Computed as ln a / ln base, with base 10 when omitted; both logarithms go
                    // through Apply, so negative arguments give complex logs. log(8;2) gives 3.
                    return new Value(ln / (a.Length == 1 ? System.Math.Log(10) : Apply(Elementary["ln"], Num(a[1]))));
                case "abs":
                    return new Value(Complex.Abs(Num(a[0])));
                case "arg":
                    return new Value(Num(a[0]).Phase);
                case "sign":
                    Complex z = Num(a[0]);
                    // Zero stays zero; any other number becomes the unit number of the same phase,
                    // e.g. sign(3i) = i and sign(-2) = -1.
                    return new Value(z == Complex.Zero ? z : z / Complex.Abs(z));
                case "Re":
                    return new Value(Num(a[0]).Real);
                case "Im":
                    return new Value(Num(a[0]).Imaginary);
                case "complex":
                    return new Value(Num(a[0]) + Num(a[1]) * Complex.ImaginaryOne);
                case "polar":
                    return new Value(Complex.FromPolarCoordinates(Real(a[0]), Real(a[1])));
                case "nthroot":
                    double root = Real(a[1]);
                    // An odd whole root of a negative real stays real, so nthroot(-8;3) gives -2.
                    // Every other case takes the principal power, so nthroot(-8;2) comes out
                    // complex through Power.
                    if (Real(a[0]) < 0 && root == System.Math.Floor(root) && root % 2 != 0)
                        return new Value(-System.Math.Pow(-Real(a[0]), 1 / root));
                    return new Value(Power(Num(a[0]), 1 / Num(a[1])));
                case "gcd":
                    return new Value(Euclid.GreatestCommonDivisor(Int(a[0]), Int(a[1])));
                case "lcm":
                    return new Value(Euclid.LeastCommonMultiple(Int(a[0]), Int(a[1])));
                case "combin":
                    return new Value(SpecialFunctions.Binomial(Int(a[0]), Int(a[1])));
                case "floor":
                    return new Value(System.Math.Floor(Real(a[0])));
                case "round":
                    // Scales by 10^places and rounds ties away from zero: round(2.5) = 3,
                    // round(-2.5) = -3, and round(1234;-2) scales by 0.01 to reach 1200.
                    double scale = a.Length == 1 ? 1 : System.Math.Pow(10, Int(a[1]));
                    return new Value(System.Math.Round(Real(a[0]) * scale, MidpointRounding.AwayFromZero) / scale);
                case "erf":
                    return new Value(SpecialFunctions.Erf(Real(a[0])));
                case "Gamma":
                    return new Value(SpecialFunctions.Gamma(Real(a[0])));
                case "random":
                    // The real argument times a uniform draw from [0; 1).
                    return new Value(Real(a[0]) * Random.NextDouble());
                case "identity":
                    return new Value(Build.DenseIdentity(Count(a[0])));
                case "range":
                    double from = Real(a[0]);
                    // Consecutive values from the start, as many as fit up to the end:
                    // range(1;3.5) has floor(2.5)+1 = 3 values, 1, 2 and 3, as a column.
                    int count = (int)System.Math.Floor(Real(a[1]) - from) + 1;
                    if (count < 1)
                        throw new ArgumentException("range needs a start not above its end.");
                    return new Value(Build.Dense(count, 1, (r, c) => from + r));
                case "mean":
                    Complex[] elements = Elements(a[0]);
                    // Averages every element of a matrix, or returns the number itself, and keeps
                    // the result complex.
                    return new Value(elements.Aggregate(Complex.Add) / elements.Length);
                case "max":
                    return new Value(Reals(a[0]).Max());
                case "median":
                    x = Reals(a[0]).OrderBy(v => v).ToArray();
                    // Averages the two middle values of the sorted data; for an odd count both
                    // indices point at the same value, so 3, 1, 2 gives 2.
                    return new Value((x[(x.Length - 1) / 2] + x[x.Length / 2]) / 2);
                case "stdev":
                    // MathNet's sample standard deviation, which divides by n−1.
                    return new Value(Reals(a[0]).StandardDeviation());
                case "linterp":
                case "cinterp":
                case "pinterp":
                    double[] xs = Reals(a[0]), ys = Reals(a[1]);
                    // Both vectors are flattened to real values in row-major order and must have
                    // the same length, at least 2; the chosen interpolant is evaluated at the real
                    // third argument.
                    if (xs.Length != ys.Length || xs.Length < 2)
                        throw new ArgumentException(name + " needs two vectors of the same length, at least 2.");
                    return new Value((name == "linterp" ? Interpolate.Linear(xs, ys) : name == "cinterp"
                        ? Interpolate.CubicSpline(xs, ys) : Interpolate.Polynomial(xs, ys)).Interpolate(Real(a[2])));
            }
            // Every name not handled above needs a matrix as its first argument, so rows(5) throws
            // here.
            m = Mat(a[0]);
            switch (name)
            {
                case "rows":
                    return new Value(m.RowCount);
                case "cols":
                    return new Value(m.ColumnCount);
                case "transpose":
                    return new Value(m.Transpose());
                case "rank":
                    return new Value(m.Rank());
                case "norm1":
                    return new Value(m.L1Norm());
                case "norminf":
                    return new Value(m.InfinityNorm());
                case "normfro":
                    return new Value(m.FrobeniusNorm());
                case "element":
                    if (a.Length == 2)
                        return new Value(m.ToRowMajorArray()[Index(a[1], m.RowCount * m.ColumnCount)]);
                    return new Value(m[Index(a[1], m.RowCount), Index(a[2], m.ColumnCount)]);
                case "col":
                    return new Value(m.SubMatrix(0, m.RowCount, Index(a[1], m.ColumnCount), 1));
                case "row":
                    return new Value(m.SubMatrix(Index(a[1], m.RowCount), 1, 0, m.ColumnCount));
                case "resize":
                    // Copies the overlap into the new size and pads with zeros, so growing keeps
                    // every element and shrinking drops the last rows or columns.
                    return new Value(Build.Dense(Count(a[1]), Count(a[2]), (r, c) => r < m.RowCount && c < m.ColumnCount ? m[r, c] : 0));
                case "submatrix":
                    // The arguments are r1, r2, c1 and c2, all 1-based and inclusive:
                    // submatrix(M;1;2;2;3) takes rows 1–2 and columns 2–3.
                    i = Index(a[1], m.RowCount);
                    j = Index(a[3], m.ColumnCount);
                    int lastRow = Index(a[2], m.RowCount), lastCol = Index(a[4], m.ColumnCount);
                    if (lastRow < i || lastCol < j)
                        throw new ArgumentException("submatrix needs r1 ≤ r2 and c1 ≤ c2.");
                    return new Value(m.SubMatrix(i, lastRow - i + 1, j, lastCol - j + 1));
                case "stack":
                    // Mat also makes sure the second argument is a matrix before its Matrix is
                    // read for the message and the join.
                    if (Mat(a[1]).ColumnCount != m.ColumnCount)
                        throw new ArgumentException("Cannot stack matrices of sizes " + NumericEvaluator.Size(m) + " and " + NumericEvaluator.Size(a[1].Matrix) + ".");
                    // Joins vertically; augment below joins side by side and needs equal row
                    // counts instead.
                    return new Value(m.Stack(a[1].Matrix));
                case "augment":
                    if (Mat(a[1]).RowCount != m.RowCount)
                        throw new ArgumentException("Cannot augment matrices of sizes " + NumericEvaluator.Size(m) + " and " + NumericEvaluator.Size(a[1].Matrix) + ".");
                    return new Value(m.Append(a[1].Matrix));
                case "sortrows":
                    j = Index(a[1], m.ColumnCount);
                    // Rows are ordered by the real part of column j, ascending, and OrderBy keeps
                    // tied rows in their original order; sortcols does the same for columns by row
                    // i.
                    int[] rowOrder = Enumerable.Range(0, m.RowCount).OrderBy(r => m[r, j].Real).ToArray();
                    return new Value(Build.Dense(m.RowCount, m.ColumnCount, (r, c) => m[rowOrder[r], c]));
                case "sortcols":
                    i = Index(a[1], m.RowCount);
                    int[] colOrder = Enumerable.Range(0, m.ColumnCount).OrderBy(c => m[i, c].Real).ToArray();
                    return new Value(Build.Dense(m.RowCount, m.ColumnCount, (r, c) => m[r, colOrder[c]]));
            }
            // The remaining names need a square matrix.
            if (m.RowCount != m.ColumnCount)
                throw new ArgumentException(name + " needs a square matrix, not " + NumericEvaluator.Size(m) + ".");
            switch (name)
            {
                case "trace":
                    return new Value(m.Trace());
                case "det":
                    return new Value(m.Determinant());
                case "inverse":
                    return new Value(m.Inverse());
                case "minor":
                case "cofactor":
                    i = Index(a[1], m.RowCount);
                    j = Index(a[2], m.ColumnCount);
                    if (m.RowCount < 2)
                        throw new ArgumentException(name + " needs a matrix of at least 2×2.");
                    // The minor deletes row i and column j and takes the determinant. The cofactor
                    // sign uses the 0-based i+j, whose parity matches the 1-based indices.
                    Complex minor = m.RemoveRow(i).RemoveColumn(j).Determinant();
                    return new Value(name == "cofactor" && (i + j) % 2 == 1 ? -minor : minor);
            }
            // eigenvals and eigenvecs: eigenvalues ascending, unit eigenvectors in the same order.
            var evd = m.Evd();
            // Indices are sorted by the real part of each eigenvalue, then by the imaginary part:
            // eigenvalues 3, 1, 2 give the order 1, 2, 0.
            int[] order = Enumerable.Range(0, m.RowCount)
                .OrderBy(k => evd.EigenValues[k].Real).ThenBy(k => evd.EigenValues[k].Imaginary).ToArray();
            if (name == "eigenvals")
                return new Value(Build.Dense(m.RowCount, 1, (r, c) => evd.EigenValues[order[r]]));
            // Column c is the eigenvector of the c-th sorted eigenvalue divided by its Euclidean
            // norm.
            return new Value(Build.Dense(m.RowCount, m.RowCount,
                (r, c) => evd.EigenVectors[r, order[c]] / evd.EigenVectors.Column(order[c]).L2Norm()));
        }

        /// <summary>
        /// A function of one number: its real form where the argument is real and that gives a
        /// number, else its complex form.
        /// </summary>
        private static Complex Apply((Func<double, double> Real, Func<Complex, Complex> Complex) f, Complex z)
        {
            // A real argument tries the real form first, and NaN falls through to the complex
            // form: sqrt(4) stays the real 2, while sqrt(-4) gives 2i.
            if (z.Imaginary == 0)
            {
                double y = f.Real(z.Real);
                if (!double.IsNaN(y))
                    return y;
            }
            return f.Complex(z);
        }

        /// <summary>
        /// z^w, in real numbers where both are real and the power is real.
        /// </summary>
        public static Complex Power(Complex z, Complex w)
        {
            // Power(2;3) stays the real 8. For Power(-8;1/3), Math.Pow gives NaN, so Complex.Pow
            // returns the principal value, about 1+1.732i.
            if (z.Imaginary == 0 && w.Imaginary == 0)
            {
                double y = System.Math.Pow(z.Real, w.Real);
                if (!double.IsNaN(y))
                    return y;
            }
            return Complex.Pow(z, w);
        }

        public static Complex Num(Value v)
        {
            if (v.IsMatrix)
                throw new ArgumentException("A number is expected, not a " + NumericEvaluator.Size(v.Matrix) + " matrix.");
            return v.Number;
        }

        public static double Real(Value v)
        {
            Complex z = Num(v);
            if (z.Imaginary != 0)
                throw new ArgumentException("A real number is expected, not a complex one.");
            return z.Real;
        }

        public static int Int(Value v)
        {
            double x = Real(v);
            // The value must be whole and within ±int.MaxValue, so 2.5, ∞ and NaN all throw; NaN
            // fails because it never equals its floor.
            if (x != System.Math.Floor(x) || System.Math.Abs(x) > int.MaxValue)
                throw new ArgumentException("An integer is expected, not " + x + ".");
            return (int)x;
        }

        /// <summary>
        /// A positive count.
        /// </summary>
        private static int Count(Value v)
        {
            int n = Int(v);
            // Sizes must be at least 1.
            if (n < 1)
                throw new ArgumentException("A positive integer is expected, not " + n + ".");
            return n;
        }

        /// <summary>
        /// A 1-based index from 1 to max, as a 0-based one.
        /// </summary>
        private static int Index(Value v, int max)
        {
            int k = Int(v);
            // Converts from 1-based to 0-based: Index(3;4) gives 2, while 0 or 5 throws.
            if (k < 1 || k > max)
                throw new ArgumentException("Index " + k + " is out of the range 1.." + max + ".");
            return k - 1;
        }

        private static Matrix<Complex> Mat(Value v)
        {
            if (!v.IsMatrix)
                throw new ArgumentException("A matrix is expected, not a number.");
            return v.Matrix;
        }

        private static Complex[] Elements(Value v)
        {
            // Row-major elements of a matrix, or a one-element array for a number, so the
            // statistics accept either.
            return v.IsMatrix ? v.Matrix.ToRowMajorArray() : new[] { v.Number };
        }

        private static double[] Reals(Value v)
        {
            // Every element must be real; a complex element throws in Real.
            return Elements(v).Select(z => Real(new Value(z))).ToArray();
        }
    }
}
