/*
 * Holds a complex number or a matrix of them and writes it out as postfix terms that the formula
 * parser reads back. ToTerms sends each element to AddComplex in row-major order. AddComplex
 * splits a number into rounded real and imaginary parts joined by i and operators. AddReal emits
 * each real as a magnitude with its sign and any power of ten as separate operator terms. Rounding
 * happens before every test against zero, so parts below the chosen precision vanish.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using MathNet.Numerics.LinearAlgebra;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// A numeric value: a complex number or a matrix of them.
    /// </summary>
    public class Value
    {
        /// <summary>
        /// Number is the value only while Matrix is null; IsMatrix tests just the matrix.
        /// </summary>
        public Complex Number;
        public Matrix<Complex> Matrix;

        public Value(Complex number)
        {
            Number = number;
        }

        public Value(Matrix<Complex> matrix)
        {
            Matrix = matrix;
        }

        public bool IsMatrix
        {
            get { return Matrix != null; }
        }

        public Term[] ToTerms(int decimalPlaces, int exponentialThreshold)
        {
            return ToTerms(decimalPlaces, exponentialThreshold, FractionsType.Decimal);
        }

        /// <summary>
        /// The value as terms: numbers rounded to the decimal places, powers of ten past the
        /// threshold, complex numbers as a+b·i and matrices as mat(e1;…;en;r;c).
        /// </summary>
        public Term[] ToTerms(int decimalPlaces, int exponentialThreshold, FractionsType fractionsType)
        {
            List<Term> terms = new List<Term>();
            if (!IsMatrix)
            {
                AddComplex(terms, Number, decimalPlaces, exponentialThreshold);
                return terms.ToArray();
            }
            // Elements go out row by row, then the row and column counts, then a mat call with r·c
            // + 2 arguments.
            for (int r = 0; r < Matrix.RowCount; r++)
                for (int c = 0; c < Matrix.ColumnCount; c++)
                    AddComplex(terms, Matrix[r, c], decimalPlaces, exponentialThreshold);
            terms.Add(new Term(Matrix.RowCount.ToString(), TermType.Number, 0));
            terms.Add(new Term(Matrix.ColumnCount.ToString(), TermType.Number, 0));
            terms.Add(new Term(Functions.Mat, TermType.Function, Matrix.RowCount * Matrix.ColumnCount + 2));
            return terms.ToArray();
        }

        private static void AddComplex(List<Term> terms, Complex z, int places, int threshold)
        {
            // Parts are rounded first, so an imaginary part below the last decimal place drops and
            // the value is written as real.
            double re = Round(z.Real, places), im = Round(z.Imaginary, places);
            if (im == 0)
            {
                AddReal(terms, re, places, threshold);
                return;
            }
            if (re != 0)
                AddReal(terms, re, places, threshold);
            // For 3 - 2i this writes 3, then 2 i *, then a binary minus. With no real part the
            // signed imaginary goes to AddReal, so -2i becomes 2, unary minus, i, *.
            if (System.Math.Abs(im) != 1)
            {
                AddReal(terms, re != 0 ? System.Math.Abs(im) : im, places, threshold);
                terms.Add(new Term("i", TermType.Variable, 0));
                terms.Add(new Term("*", TermType.Operator, 2));
            }
            else
            {
                // A unit imaginary part is just i. Its sign is a unary minus only without a real
                // part; otherwise the binary operator below carries it, so 1 - i is 1 i -.
                terms.Add(new Term("i", TermType.Variable, 0));
                if (re == 0 && im < 0)
                    terms.Add(new Term("-", TermType.Operator, 1));
            }
            if (re != 0)
                terms.Add(new Term(im < 0 ? "-" : "+", TermType.Operator, 2));
        }

        /// <summary>
        /// A real number: its magnitude under a unary minus when negative, then "·10^n" when it
        /// reaches 10^threshold.
        /// </summary>
        private static void AddReal(List<Term> terms, double x, int places, int threshold)
        {
            double a = System.Math.Abs(x);
            int power = 0;
            if (double.IsInfinity(a))
                terms.Add(new Term("∞", TermType.Variable, 0));
            else
            {
                // With threshold 3, 123456 gives power 5 and mantissa 1.23456, rounded to the
                // places. A mantissa like 9.999 with 2 places rounds to 10 and is shifted to 1
                // with the power raised by one.
                if (a >= System.Math.Pow(10, threshold))
                {
                    power = (int)System.Math.Floor(System.Math.Log10(a));
                    a = Round(a / System.Math.Pow(10, power), places);
                    if (a >= 10)
                    {
                        a /= 10;
                        power++;
                    }
                }
                // The # digits drop trailing zeros, and the invariant point is swapped for the
                // configured decimal symbol.
                string format = places > 0 ? "0." + new string('#', places) : "0";
                string text = a.ToString(format, CultureInfo.InvariantCulture).Replace('.', GlobalParams.DecimalSymbol);
                terms.Add(new Term(text, TermType.Number, 0));
            }
            // The unary minus follows the magnitude and comes before the power of ten, so the
            // terms read (-m)·10^p.
            if (x < 0)
                terms.Add(new Term("-", TermType.Operator, 1));
            if (power != 0)
            {
                terms.Add(new Term("10", TermType.Number, 0));
                terms.Add(new Term(power.ToString(), TermType.Number, 0));
                terms.Add(new Term("^", TermType.Operator, 2));
                terms.Add(new Term("*", TermType.Operator, 2));
            }
        }

        private static double Round(double x, int places)
        {
            // Infinities and values of 1e15 and beyond are returned unrounded, and digits are
            // capped at 15, the most Math.Round accepts.
            if (double.IsInfinity(x) || System.Math.Abs(x) >= 1e15)
                return x;
            x = System.Math.Round(x, System.Math.Min(places, 15), MidpointRounding.AwayFromZero);
            // A negative zero is replaced by 0, so no signed zero reaches the text.
            return x == 0 ? 0 : x;
        }
    }
}
