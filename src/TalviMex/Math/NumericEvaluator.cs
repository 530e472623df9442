/*
 * Evaluates postfix terms by rebuilding them into a tree of Nodes and evaluating that tree
 * recursively to a Value, which is a complex number or a complex matrix. Names resolve first
 * through the shared store's Variables, then through the built-in constants. Operators and most
 * functions evaluate their operands first and pass them to NumericFunctions. if, sum, product, int
 * and solve instead receive unevaluated nodes, so they can choose a branch or rebind a variable
 * through Bind and evaluate the body many times. Bind restores the store afterwards, and a NaN
 * anywhere in the final result is rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.RootFinding;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// Evaluates postfix terms over complex numbers and matrices, reading and binding names in
    /// a store.
    /// </summary>
    internal class NumericEvaluator
    {
        /// <summary>
        /// A term with its operands or arguments.
        /// </summary>
        private class Node
        {
            public Term Term;
            public Node[] Args;
        }

        /// <summary>
        /// solve samples [-1000; 1000] in steps of 1/32, which is 64 001 points. A root is found
        /// only where f is exactly zero on a sample or changes sign between two samples, so two
        /// roots within one step can cancel out.
        /// </summary>
        private const double ScanLimit = 1000, ScanStep = 1.0 / 32;
        /// <summary>
        /// The variable table is shared and mutable: Bind writes into it while sum, product, int
        /// and solve run, and restores it afterwards.
        /// </summary>
        private readonly Store store;

        public NumericEvaluator(Store store)
        {
            this.store = store;
        }

        /// <summary>
        /// Builds the tree of the terms and evaluates it.
        /// </summary>
        public Value Evaluate(Term[] terms)
        {
            // Each operator or call takes its ArgsCount nodes, popped in reverse so that args
            // keeps operand order; numbers and variables take none. For example, 2 3 4 * + gives
            // '+' over 2 and the '*' node.
            Stack<Node> stack = new Stack<Node>();
            foreach (Term term in terms)
            {
                int count = term.Type == TermType.Operator || term.Type == TermType.Function ? term.ArgsCount : 0;
                if (stack.Count < count)
                    throw new FormatException("'" + term.Value + "' is missing operands.");
                Node[] args = new Node[count];
                for (int k = count - 1; k >= 0; k--)
                    args[k] = stack.Pop();
                stack.Push(new Node { Term = term, Args = args });
            }
            // More than one node means several separate expressions; none means there were no
            // terms.
            if (stack.Count != 1)
                throw new FormatException("The terms do not form one expression.");
            Value result = Eval(stack.Pop());
            // The check runs only on the finished result, so a NaN from any step surfaces here as
            // an ArithmeticException.
            if (result.IsMatrix ? result.Matrix.Exists(z => z.IsNaN()) : result.Number.IsNaN())
                throw new ArithmeticException("The result is undefined.");
            return result;
        }

        private Value Eval(Node node)
        {
            string name = node.Term.Value;
            switch (node.Term.Type)
            {
                case TermType.Number:
                    // The decimal symbol is swapped for '.' and the text is parsed with the
                    // invariant culture, so the value does not depend on the machine's culture.
                    return new Value(double.Parse(name.Replace(GlobalParams.DecimalSymbol, '.'), CultureInfo.InvariantCulture));
                case TermType.Variable:
                    return Variable(name);
                case TermType.Operator:
                    return Operator(name, node.Args);
            }
            // Function arity is validated before any argument is evaluated.
            Node[] args = node.Args;
            NumericFunctions.CheckArguments(name, args.Length);
            switch (name)
            {
                case "if":
                    // Only the chosen branch is evaluated. Any non-zero condition, complex ones
                    // included, selects the second argument, and a matrix condition throws in Num.
                    return NumericFunctions.Num(Eval(args[0])) != Complex.Zero ? Eval(args[1]) : Eval(args[2]);
                case "sum":
                case "product":
                    return Series(name == "sum", args);
                case "int":
                    return Integral(args);
                case "solve":
                    return Solve(args);
            }
            // All other functions evaluate every argument first, from left to right.
            return NumericFunctions.Call(name, args.Select(Eval).ToArray());
        }

        private Value Variable(string name)
        {
            Value value;
            // Store entries come first, so a stored or bound 'e' or 'i' hides the constant; '#'
            // and any other name resolve only through the store.
            if (store.Variables.TryGetValue(name, out value))
                return value;
            switch (name)
            {
                case "e":
                    return new Value(System.Math.E);
                case "i":
                    return new Value(Complex.ImaginaryOne);
                case "∞":
                    return new Value(double.PositiveInfinity);
            }
            throw new ArgumentException("Unknown name '" + name + "'.");
        }

        private Value Operator(string op, Node[] args)
        {
            // The first operand is evaluated before the code checks whether the operator is unary
            // or binary.
            Value a = Eval(args[0]);
            if (args.Length == 1)
            {
                // 0 - z, not -z: a negative zero imaginary part would flip the branch of powers and logarithms.
                if (op == "-")
                    return a.IsMatrix ? new Value(a.Matrix.Map(z => Complex.Zero - z)) : new Value(Complex.Zero - a.Number);
                // Whole x from 0 to 170 gives the exact factorial, since 170! is the largest one a
                // double holds; anything else uses Gamma(x+1), e.g. 0.5! = Gamma(1.5) ≈ 0.886.
                if (op == "!")
                {
                    double x = NumericFunctions.Real(a);
                    return new Value(x >= 0 && x <= 170 && x == System.Math.Floor(x) ? SpecialFunctions.Factorial((int)x) : SpecialFunctions.Gamma(x + 1));
                }
                if (op == "+")
                    return a;
                // Bitwise complement of an integer: ~5 gives -6.
                if (op == "~")
                    return new Value(~NumericFunctions.Int(a));
                throw new ArgumentException("Unknown unary operator '" + op + "'.");
            }
            // Binary operators evaluate the left operand before the right.
            Value b = Eval(args[1]);
            switch (op)
            {
                case "+":
                case "-":
                    return Add(a, b, op == "-");
                case "*":
                    return Multiply(a, b);
                case "/":
                    if (b.IsMatrix)
                        throw new ArgumentException("Cannot divide by a matrix.");
                    if (a.IsMatrix)
                        return new Value(a.Matrix / b.Number);
                    // Two real operands divide as doubles, so 1/0 gives ∞ and -1/0 gives -∞
                    // without complex division.
                    if (a.Number.Imaginary == 0 && b.Number.Imaginary == 0)
                        return new Value(a.Number.Real / b.Number.Real);
                    return new Value(a.Number / b.Number);
                case "^":
                    if (!a.IsMatrix)
                        return new Value(NumericFunctions.Power(NumericFunctions.Num(a), NumericFunctions.Num(b)));
                    // A matrix power needs a whole exponent, and a negative one inverts the matrix
                    // first: A^-2 is (A⁻¹)².
                    int n = NumericFunctions.Int(b);
                    if (a.Matrix.RowCount != a.Matrix.ColumnCount)
                        throw new ArgumentException("Only a square matrix has powers, not a " + Size(a.Matrix) + " one.");
                    return new Value((n < 0 ? a.Matrix.Inverse() : a.Matrix).Power(System.Math.Abs(n)));
                case "≡":
                case "≠":
                    // Equality needs the same kind of value: a number never equals a matrix, so
                    // 1≠M gives 1.
                    bool equal = a.IsMatrix ? b.IsMatrix && a.Matrix.Equals(b.Matrix) : !b.IsMatrix && a.Number == b.Number;
                    return new Value(equal == (op == "≡") ? 1 : 0);
                case "<":
                case ">":
                case "≤":
                case "≥":
                    // Ordering exists only for reals; a complex or matrix operand throws in Real.
                    double x = NumericFunctions.Real(a), y = NumericFunctions.Real(b);
                    return new Value((op == "<" ? x < y : op == ">" ? x > y : op == "≤" ? x <= y : x >= y) ? 1 : 0);
                case "|":
                    // '|', '¤' and '&' are bitwise OR, XOR and AND of whole operands: 6¤3 gives 5.
                    return new Value(NumericFunctions.Int(a) | NumericFunctions.Int(b));
                case "¤":
                    return new Value(NumericFunctions.Int(a) ^ NumericFunctions.Int(b));
                case "&":
                    return new Value(NumericFunctions.Int(a) & NumericFunctions.Int(b));
                case "%":
                    // The remainder takes the sign of the dividend: -7%3 gives -1.
                    return new Value(NumericFunctions.Real(a) % NumericFunctions.Real(b));
            }
            throw new ArgumentException("Unknown operator '" + op + "'.");
        }

        private static Value Add(Value a, Value b, bool subtract)
        {
            // Mixing a number and a matrix is rejected; two matrices must match in both
            // dimensions.
            if (a.IsMatrix != b.IsMatrix)
                throw new ArgumentException("Cannot add a number and a matrix.");
            if (!a.IsMatrix)
                return new Value(subtract ? a.Number - b.Number : a.Number + b.Number);
            if (a.Matrix.RowCount != b.Matrix.RowCount || a.Matrix.ColumnCount != b.Matrix.ColumnCount)
                throw new ArgumentException("Cannot add matrices of sizes " + Size(a.Matrix) + " and " + Size(b.Matrix) + ".");
            return new Value(subtract ? a.Matrix - b.Matrix : a.Matrix + b.Matrix);
        }

        private static Value Multiply(Value a, Value b)
        {
            // A number scales a matrix from either side. Two matrices need the left's column count
            // to equal the right's row count, so 2×3 times 3×1 gives 2×1.
            if (!a.IsMatrix)
                return b.IsMatrix ? new Value(a.Number * b.Matrix) : new Value(a.Number * b.Number);
            if (!b.IsMatrix)
                return new Value(a.Matrix * b.Number);
            if (a.Matrix.ColumnCount != b.Matrix.RowCount)
                throw new ArgumentException("Cannot multiply matrices of sizes " + Size(a.Matrix) + " and " + Size(b.Matrix) + ".");
            return new Value(a.Matrix * b.Matrix);
        }

        internal static string Size(Matrix<Complex> m)
        {
            return m.RowCount + "×" + m.ColumnCount;
        }

        /// <summary>
        /// sum(f;n;a;b) or product(f;n;a;b): f for n = a, a+1, …, b.
        /// </summary>
        private Value Series(bool sum, Node[] args)
        {
            // The bounds are evaluated once, before the variable is bound, and must be integers.
            int from = NumericFunctions.Int(Eval(args[2])), to = NumericFunctions.Int(Eval(args[3]));
            Value result = null;
            Bind(args, n =>
            {
                for (int k = from; k <= to; k++)
                {
                    Value term = n(k);
                    // The first term is taken as it is, so matrix terms never meet a number.
                    // Products of matrices multiply in index order.
                    result = result == null ? term : sum ? Add(result, term, false) : Multiply(result, term);
                }
            });
            // When to is below from, no terms are made, giving the empty sum 0 or the empty
            // product 1. As an example, sum(k;k;1;4) gives 1+2+3+4 = 10.
            return result ?? new Value(sum ? 0 : 1);
        }

        /// <summary>
        /// int(f;x;a;b): the definite integral of f over x from a to b.
        /// </summary>
        private Value Integral(Node[] args)
        {
            // The bounds must be real, and the body must be real at every point the quadrature
            // samples, or Real throws.
            double from = NumericFunctions.Real(Eval(args[2])), to = NumericFunctions.Real(Eval(args[3]));
            double result = 0;
            // Double-exponential quadrature with a target accuracy of 1e-10; each sample rebinds
            // the variable and re-evaluates the body.
            Bind(args, x => result = Integrate.DoubleExponential(t => NumericFunctions.Real(x(t)), from, to, 1e-10));
            return new Value(result);
        }

        /// <summary>
        /// solve(f;x): the real roots of f = 0 in [-ScanLimit; ScanLimit] as an ascending column.
        /// </summary>
        private Value Solve(Node[] args)
        {
            List<double> roots = new List<double>();
            Bind(args, x =>
            {
                Func<double, double> f = t =>
                {
                    Value v = x(t);
                    // Matrix or non-real values become NaN, which no sign test accepts, so such
                    // points neither count as roots nor bracket one.
                    return v.IsMatrix || v.Number.Imaginary != 0 ? double.NaN : v.Number.Real;
                };
                // previous starts as NaN, so the first sample cannot form a bracket. A sign change
                // is refined by Brent's method to 1e-12 within 100 iterations, and the root is
                // kept only if |f(root)| < 1e-8, which rejects sign changes across poles such as
                // 1/x at 0.
                double previous = double.NaN, root;
                for (int k = 0; k <= 2 * ScanLimit / ScanStep; k++)
                {
                    double t = -ScanLimit + k * ScanStep, y = f(t);
                    // An exact zero on a sample is kept as it is. previous then becomes 0, so the
                    // next step's product is 0 and the same root is not bracketed again.
                    if (y == 0)
                        roots.Add(t);
                    else if (previous * y < 0 && Brent.TryFindRoot(f, t - ScanStep, t, 1e-12, 100, out root)
                        && System.Math.Abs(f(root)) < 1e-8)
                        roots.Add(root);
                    previous = y;
                }
            });
            if (roots.Count == 0)
                throw new ArithmeticException("No real roots found in [-" + ScanLimit + ";" + ScanLimit + "].");
            // The scan runs upwards, so the roots are already ascending; they come back as a
            // roots.Count×1 column.
            return new Value(Matrix<Complex>.Build.Dense(roots.Count, 1, (r, c) => roots[r]));
        }

        /// <summary>
        /// Runs body with a function that binds the variable args[1] to a value and evaluates
        /// args[0]; the variable's earlier binding is restored after.
        /// </summary>
        private void Bind(Node[] args, Action<Func<double, Value>> body)
        {
            // The second argument must be a bare name, not an expression.
            Node variable = args[1];
            if (variable.Term.Type != TermType.Variable)
                throw new ArgumentException("'" + variable.Term.Value + "' is not a variable name.");
            string name = variable.Term.Value;
            Value old;
            // had and old remember the outer binding, so nesting over the same name, such as a sum
            // inside a sum, restores each level correctly.
            bool had = store.Variables.TryGetValue(name, out old);
            try
            {
                body(t =>
                {
                    // Each call overwrites the binding and evaluates the body again from its node,
                    // so the body sees the current t.
                    store.Variables[name] = new Value(t);
                    return Eval(args[0]);
                });
            }
            finally
            {
                // This runs even when body throws, so an error never leaves the bound value behind
                // in the store.
                if (had)
                    store.Variables[name] = old;
                else
                    store.Variables.Remove(name);
            }
        }
    }
}
