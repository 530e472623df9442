/*
 * Turns a postfix term list into a SymbolicNode tree, simplifies it bottom-up and writes the
 * result back as terms. Simplify first replaces names bound in the store by their numeric values.
 * It then hands each operator node to Fold and each call to Apply. Fold does exact rational
 * arithmetic and the rewrite rules. Apply runs the symbolic functions diff, factor, numer and
 * sort, and otherwise asks the numeric engine for a call's value, keeping it only when it is a
 * small fraction. The helpers build new nodes and share only the store, which is read for bound
 * names and passed on as the numeric context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalviMex.Manager;

namespace TalviMex.Math
{
    public static partial class Decision
    {
        /// <summary>
        /// Evaluates terms symbolically: names without a value stay, exact numbers stay exact, and
        /// the result is simplified.
        /// </summary>
        public static Term[] SymbolicCalculation(Term[] terms, ref Store store)
        {
            // Parse builds the tree from the postfix terms, and ToTerms fills result with the
            // simplified tree in postfix order again.
            List<Term> result = new List<Term>();
            new SymbolicAlgebra(store).Simplify(SymbolicNode.Parse(terms)).ToTerms(result);
            return result.ToArray();
        }
    }

    /// <summary>
    /// Simplifies formula trees and computes diff, factor, numer, sort and exact function values.
    /// </summary>
    internal sealed class SymbolicAlgebra
    {
        /// <summary>
        /// Closed treats these names like numbers, so Apply may replace a call whose arguments use
        /// only them by its exact value.
        /// </summary>
        private static readonly string[] Constants = { "e", "i", "∞" };

        // Derivatives of functions of u (and of a second argument n free of the variable), keyed
        // by name and argument count.
        private static readonly Dictionary<string, string> Derivatives = new Dictionary<string, string>
        {
            { "sin1", "cos(u)" }, { "cos1", "-sin(u)" }, { "tan1", "1/cos(u)^2" }, { "cot1", "-1/sin(u)^2" },
            { "sec1", "sec(u)*tan(u)" }, { "csc1", "-csc(u)*cot(u)" }, { "arcsin1", "1/sqrt(1-u^2)" },
            { "arccos1", "-1/sqrt(1-u^2)" }, { "arctan1", "1/(1+u^2)" }, { "arccot1", "-1/(1+u^2)" },
            { "arcsec1", "1/(abs(u)*sqrt(u^2-1))" }, { "sinh1", "cosh(u)" }, { "cosh1", "sinh(u)" },
            { "tanh1", "1/cosh(u)^2" }, { "coth1", "-1/sinh(u)^2" }, { "sech1", "-sech(u)*tanh(u)" },
            { "csch1", "-csch(u)*coth(u)" }, { "arsinh1", "1/sqrt(u^2+1)" }, { "arcosh1", "1/sqrt(u^2-1)" },
            { "artanh1", "1/(1-u^2)" }, { "arsech1", "-1/(u*sqrt(1-u^2))" }, { "exp1", "exp(u)" },
            { "ln1", "1/u" }, { "log1", "1/(u*ln(10))" }, { "log2", "1/(u*ln(n))" }, { "sqrt1", "1/(2*sqrt(u))" },
            { "nthroot2", "nthroot(u;n)/(n*u)" }, { "abs1", "sign(u)" }
        };

        /// <summary>
        /// Source of bound names for Simplify and the context handed to the numeric engine in
        /// TryReal.
        /// </summary>
        private readonly Store store;

        public SymbolicAlgebra(Store store)
        {
            this.store = store;
        }

        private static SymbolicNode Int(long n)
        {
            return new SymbolicNode(n, 1);
        }

        /// <summary>
        /// Compares trees by their text form, so only trees written identically match: a+b and b+a
        /// count as different.
        /// </summary>
        private static bool Same(SymbolicNode a, SymbolicNode b)
        {
            return a.ToString() == b.ToString();
        }

        private static bool Contains(SymbolicNode f, string x)
        {
            // True where the name x occurs anywhere in the tree; Derive treats every part without
            // it as a constant.
            return f.Type == TermType.Variable ? f.Name == x : f.Args.Any(a => Contains(a, x));
        }

        /// <summary>
        /// True where the tree has no names but e, i and ∞.
        /// </summary>
        private static bool Closed(SymbolicNode f)
        {
            return f.Type == TermType.Variable ? Constants.Contains(f.Name) : f.Args.All(Closed);
        }

        /// <summary>
        /// Simplifies bottom-up, putting in the values of bound names.
        /// </summary>
        public SymbolicNode Simplify(SymbolicNode n)
        {
            Value value;
            // A bound name is replaced by its stored value, written with 15 decimal places and
            // powers of ten only past 10^100, and that tree is simplified in turn.
            if (n.Type == TermType.Variable && store.Variables.TryGetValue(n.Name, out value))
                return Simplify(SymbolicNode.Parse(value.ToTerms(15, 100)));
            // Unbound names and numbers are leaves and stay as they are.
            if (n.Type == TermType.Number || n.Type == TermType.Variable)
                return n;
            // Arguments are simplified first, so Fold and Apply always see simplified operands
            // with exact numbers already folded.
            SymbolicNode[] a = n.Args.Select(Simplify).ToArray();
            return n.Type == TermType.Function ? Apply(n.Name, a) : Fold(n.Name, a);
        }

        /// <summary>
        /// Exact arithmetic on two exact numbers; null where it does not apply or overflows.
        /// </summary>
        private static SymbolicNode Arith(string op, SymbolicNode x, SymbolicNode y)
        {
            // Only two exact fractions combine, by cross products: 1/2 + 1/3 gives (1·3 +
            // 1·2)/(2·3), that is 5/6.
            if (!x.Exact || !y.Exact)
                return null;
            try
            {
                // checked makes a long overflow throw; it is caught below and the expression
                // simply stays symbolic.
                checked
                {
                    switch (op)
                    {
                        case "+": return new SymbolicNode(x.Num * y.Den + y.Num * x.Den, x.Den * y.Den);
                        case "-": return new SymbolicNode(x.Num * y.Den - y.Num * x.Den, x.Den * y.Den);
                        case "*": return new SymbolicNode(x.Num * y.Num, x.Den * y.Den);
                        // Division by exact zero is not folded and stays an operator node.
                        case "/": return y.Num == 0 ? null : new SymbolicNode(x.Num * y.Den, x.Den * y.Num);
                        case "^":
                            // Powers fold only for integer exponents of size at most 64, and never
                            // for zero to a negative power, so 2^(1/2) and 0^-1 stay symbolic.
                            if (y.Den != 1 || (x.Num == 0 && y.Num < 0) || System.Math.Abs(y.Num) > 64)
                                return null;
                            long n = 1, d = 1;
                            // Numerator and denominator are multiplied out separately, and a
                            // negative exponent swaps them afterwards: (2/3)^-2 gives 4 and 9,
                            // then 9/4.
                            for (long k = System.Math.Abs(y.Num); k > 0; k--)
                            {
                                n *= x.Num;
                                d *= x.Den;
                            }
                            return y.Num < 0 ? new SymbolicNode(d, n) : new SymbolicNode(n, d);
                    }
                }
            }
            catch (OverflowException)
            {
            }
            return null;
        }

        private static bool IsNegative(SymbolicNode n)
        {
            // Negative means an exact number below zero, a unary minus, or a product or quotient
            // whose leftmost factor is negative, which is where Negate puts the sign.
            if (n.Exact)
                return n.Num < 0;
            if (n.Type != TermType.Operator)
                return false;
            return n.Name == "-" && n.Args.Length == 1 || (n.Name == "*" || n.Name == "/") && IsNegative(n.Args[0]);
        }

        /// <summary>
        /// The negative of n, with the sign moved into a number or the leftmost factor.
        /// </summary>
        private static SymbolicNode Negate(SymbolicNode n)
        {
            if (n.Exact)
                return new SymbolicNode(-n.Num, n.Den);
            // A unary minus is removed rather than wrapped a second time.
            if (n.Type == TermType.Operator && n.Name == "-" && n.Args.Length == 1)
                return n.Args[0];
            // Only the left operand of a product or quotient is negated and the node refolded, so
            // -(2·x) becomes -2·x.
            if (n.Type == TermType.Operator && (n.Name == "*" || n.Name == "/"))
                return Fold(n.Name, Negate(n.Args[0]), n.Args[1]);
            return new SymbolicNode("-", TermType.Operator, n);
        }

        /// <summary>
        /// Applies an operator to simplified operands: folds exact numbers, drops neutral terms
        /// and cancels common integer factors of a quotient.
        /// Products lean left with their number first and quotients outside.
        /// </summary>
        private static SymbolicNode Fold(string op, params SymbolicNode[] a)
        {
            // Unary minus goes to Negate; other unary operators get the empty key in the switch
            // below and are rebuilt as they are.
            if (a.Length == 1 && op == "-")
                return Negate(a[0]);
            SymbolicNode x = a[0], y = a.Length == 2 ? a[1] : null;
            // Two exact numbers are folded first. Where Arith refuses, as on overflow, division by
            // zero or a non-integer power, the rules below still run.
            SymbolicNode folded = y == null ? null : Arith(op, x, y);
            if (folded != null)
                return folded;
            switch (y == null ? "" : op)
            {
                case "+":
                    if (x.Is(0))
                        return y;
                    if (y.Is(0))
                        return x;
                    // x + x becomes 2·x, with the number first.
                    if (Same(x, y))
                        return Fold("*", Int(2), x);
                    // Adding a negative term is written as subtraction: a + (-b) becomes a - b,
                    // and in the next case a - (-b) becomes a + b.
                    if (IsNegative(y))
                        return Fold("-", x, Negate(y));
                    break;
                case "-":
                    if (y.Is(0))
                        return x;
                    // 0 - y becomes -y.
                    if (x.Is(0))
                        return Negate(y);
                    if (Same(x, y))
                        return Int(0);
                    if (IsNegative(y))
                        return Fold("+", x, Negate(y));
                    break;
                case "*":
                    if (x.Is(0) || y.Is(0))
                        return Int(0);
                    if (x.Is(1))
                        return y;
                    if (y.Is(1))
                        return x;
                    if (x.Is(-1))
                        return Negate(y);
                    // A number on the right is swapped to the left, so x·3 becomes 3·x.
                    if (y.Exact)
                        return Fold("*", y, x);
                    // Quotients are pulled outside: (a/b)·y becomes (a·y)/b, and x·(a/b) becomes
                    // (x·a)/b.
                    if (x.Type == TermType.Operator && x.Name == "/")
                        return Fold("/", Fold("*", x.Args[0], y), x.Args[1]);
                    if (y.Type == TermType.Operator && y.Name == "/")
                        return Fold("/", Fold("*", x, y.Args[0]), y.Args[1]);
                    // A product on the right is regrouped, x·(a·b) to (x·a)·b, so chains lean left
                    // and a leading number stays in front.
                    if (y.Type == TermType.Operator && y.Name == "*")
                        return Fold("*", Fold("*", x, y.Args[0]), y.Args[1]);
                    // x·(-a) moves the sign into x.
                    if (y.Type == TermType.Operator && y.Name == "-" && y.Args.Length == 1)
                        return Fold("*", Negate(x), y.Args[0]);
                    // x·x becomes x^2 only when both sides have the same text form.
                    if (Same(x, y))
                        return Fold("^", x, Int(2));
                    break;
                case "/":
                    if (y.Is(0))
                        break;
                    // 0/y gives the 0 itself and x/1 gives x.
                    if (x.Is(0) || y.Is(1))
                        return x;
                    if (y.Is(-1))
                        return Negate(x);
                    if (Same(x, y))
                        return Int(1);
                    // Leading numbers of both sides are stripped and their common integer factor
                    // cancelled. For 6·a/(4·b) the coefficients are 6 and 4 and g is 2, giving
                    // (3·a)/(2·b). Fractional coefficients are never cancelled.
                    SymbolicNode cx, cy, rx = Strip(x, out cx), ry = Strip(y, out cy);
                    long g = cx.Den == 1 && cy.Den == 1 ? SymbolicNode.Gcd(cx.Num, cy.Num) : 1;
                    if (g > 1)
                        return Fold("/", Fold("*", Int(cx.Num / g), rx), Fold("*", Int(cy.Num / g), ry));
                    break;
                case "^":
                    // x^0 gives 1 for every x, 0 included; x^1, 1^y and 0 to a positive exact
                    // power give x itself.
                    if (y.Is(0))
                        return Int(1);
                    if (y.Is(1) || x.Is(1) || x.Is(0) && y.Exact && y.Num > 0)
                        return x;
                    break;
            }
            // No rule applied, so the operator node is rebuilt from the given operands.
            return new SymbolicNode(op, TermType.Operator, a);
        }

        /// <summary>
        /// A call with simplified arguments: the symbolic functions, else the exact value of a call
        /// of exact arguments where it is an integer or a fraction, else the call itself.
        /// </summary>
        private SymbolicNode Apply(string name, params SymbolicNode[] a)
        {
            // The key is the name followed by the argument count, e.g. "diff2", the same scheme as
            // the Derivatives table.
            SymbolicNode call = new SymbolicNode(name, TermType.Function, a), result = null;
            switch (name + a.Length)
            {
                case "diff2":
                    // diff needs a plain variable as its second argument; otherwise the call
                    // stays.
                    if (a[1].Type == TermType.Variable)
                        return Derive(a[0], a[1].Name);
                    break;
                case "factor1":
                    return Factor(a[0]);
                case "numer1":
                    // numer keeps only the numerator of the single fraction that Over builds.
                    return Over(a[0])[0];
                case "sort1":
                    // Sort may give null, and then the unchanged call is returned.
                    result = Sort(a[0]);
                    break;
                default:
                    double value;
                    // Other calls are evaluated numerically only when they are not mat or random
                    // and no argument holds a name but e, i and ∞. ToFraction keeps the value only
                    // as a fraction with denominator up to 1000, so sin(0) becomes 0 while sin(1)
                    // stays sin(1).
                    if (name != Functions.Mat && name != "random" && a.All(Closed) && TryReal(call, out value))
                        result = ToFraction(value);
                    break;
            }
            return result ?? call;
        }

        /// <summary>
        /// The real value of a closed tree, from the numeric engine.
        /// </summary>
        private bool TryReal(SymbolicNode n, out double value)
        {
            // Exact numbers need no engine call.
            value = n.Exact ? (double)n.Num / n.Den : 0;
            if (n.Exact)
                return true;
            try
            {
                List<Term> terms = new List<Term>();
                n.ToTerms(terms);
                // The engine gets a local copy of the reference, so it can't replace the field
                // through ref.
                Store context = store;
                Value result = Decision.NumericCalculation(terms.ToArray(), ref context).Value;
                value = result.Number.Real;
                // Matrices are rejected, and so are values whose imaginary part exceeds
                // 1e-12·max(1, |real part|).
                return !result.IsMatrix && System.Math.Abs(result.Number.Imaginary) <= 1e-12 * System.Math.Max(1, System.Math.Abs(value));
            }
            catch (Exception)
            {
                // Any exception from conversion or evaluation counts as no value.
                return false;
            }
        }

        /// <summary>
        /// The fraction of denominator up to 1000 that v is, found by continued fractions; else null.
        /// </summary>
        private static SymbolicNode ToFraction(double v)
        {
            // p/q run through the convergents of the continued fraction of v, seeded with 0/1 and
            // 1/0. For v = 0.75 the steps c = 0, 1, 3 give 0/1, 1/1 and 3/4, and 3/4 matches and
            // is returned.
            long p0 = 0, q0 = 1, p1 = 1, q1 = 0;
            double x = v;
            // At most 20 steps; a remainder near zero makes x huge, which also ends the loop.
            for (int k = 0; k < 20 && System.Math.Abs(x) < 1e15; k++)
            {
                long c = (long)System.Math.Floor(x), p = c * p1 + p0, q = c * q1 + q0;
                // The search stops at the first convergent whose denominator exceeds 1000.
                if (q > 1000)
                    break;
                // The match is relative to |v|, or absolute within 1e-12 when |v| is below 1.
                if (System.Math.Abs(v - (double)p / q) <= 1e-12 * System.Math.Max(1, System.Math.Abs(v)))
                    return new SymbolicNode(p, q);
                p0 = p1;
                q0 = q1;
                p1 = p;
                q1 = q;
                x = 1 / (x - c);
            }
            return null;
        }

        /// <summary>
        /// The derivative of f by x, or the diff call where no rule applies.
        /// </summary>
        private SymbolicNode Derive(SymbolicNode f, string x)
        {
            // Parts free of x differentiate to 0, which covers other names and constant calls.
            if (!Contains(f, x))
                return Int(0);
            // A variable that contains x is x itself.
            if (f.Type == TermType.Variable)
                return Int(1);
            SymbolicNode[] a = f.Args;
            string template;
            if (f.Type == TermType.Operator)
                switch (f.Name + a.Length)
                {
                    // Minus, sum, difference, product and quotient rules; every partial result is
                    // refolded, so zeros and ones from constant parts drop out.
                    case "-1":
                        return Negate(Derive(a[0], x));
                    case "+2":
                    case "-2":
                        return Fold(f.Name, Derive(a[0], x), Derive(a[1], x));
                    case "*2":
                        return Fold("+", Fold("*", Derive(a[0], x), a[1]), Fold("*", a[0], Derive(a[1], x)));
                    case "/2":
                        return Fold("/", Fold("-", Fold("*", Derive(a[0], x), a[1]), Fold("*", a[0], Derive(a[1], x))),
                            Fold("^", a[1], Int(2)));
                    case "^2":
                        // An exponent free of x gives n·u^(n-1)·u'. Otherwise d(u^v) = u^v·d(v·ln
                        // u), where the ln call may already fold to an exact value.
                        if (!Contains(a[1], x))
                            return Fold("*", Fold("*", a[1], Fold("^", a[0], Fold("-", a[1], Int(1)))), Derive(a[0], x));
                        return Fold("*", f, Derive(Fold("*", a[1], Apply("ln", a[0])), x));
                }
            else if (f.Type == TermType.Function && Derivatives.TryGetValue(f.Name + a.Length, out template)
                && !a.Skip(1).Any(arg => Contains(arg, x)))
            {
                // The template, written with ';', is parsed after ';' is changed to the current
                // argument separator. u and n are then put in, and the product with u' is the
                // chain rule. For diff(sin(x^2);x) this gives cos(x^2) times 2·x, folded to
                // (2·cos(x^2))·x.
                SymbolicNode outer = SymbolicNode.Parse(Converter.ToTerms(template.Replace(';', GlobalParams.ArgumentsSeparator)));
                return Fold("*", Simplify(Substitute(outer, a)), Derive(a[0], x));
            }
            // Operators and functions without a rule, and functions whose later arguments contain
            // x, stay as diff(f;x).
            return new SymbolicNode("diff", TermType.Function, f, new SymbolicNode(x, TermType.Variable));
        }

        /// <summary>
        /// Puts the arguments in place of the names u and n of a derivative template.
        /// </summary>
        private static SymbolicNode Substitute(SymbolicNode f, SymbolicNode[] a)
        {
            // u stands for the first argument and n for the second; other names pass through
            // unchanged.
            if (f.Type == TermType.Variable)
                return f.Name == "u" ? a[0] : f.Name == "n" ? a[1] : f;
            // Exact numbers are kept; every other node is rebuilt with substituted arguments.
            return f.Exact ? f : new SymbolicNode(f.Name, f.Type, f.Args.Select(g => Substitute(g, a)).ToArray());
        }

        /// <summary>
        /// Adds the summands of a sum to the list, each with its sign.
        /// </summary>
        private static void Summands(SymbolicNode p, List<SymbolicNode> list)
        {
            // Only binary + and - are split. For a difference the summands from its right operand
            // are negated, so a - (b - c) yields a, -b and c.
            if (p.Type == TermType.Operator && p.Args.Length == 2 && (p.Name == "+" || p.Name == "-"))
            {
                Summands(p.Args[0], list);
                int start = list.Count;
                Summands(p.Args[1], list);
                for (int k = start; p.Name == "-" && k < list.Count; k++)
                    list[k] = Negate(list[k]);
            }
            else
                list.Add(p);
        }

        /// <summary>
        /// Splits a product into its leading number and the rest.
        /// </summary>
        private static SymbolicNode Strip(SymbolicNode n, out SymbolicNode coefficient)
        {
            // An exact n gives coefficient n and rest 1. A unary minus negates the coefficient,
            // and for a product or quotient only the left operand is stripped, so (6·a)/b gives 6
            // and a/b.
            coefficient = Int(1);
            if (n.Exact)
            {
                coefficient = n;
                return Int(1);
            }
            if (n.Type == TermType.Operator && n.Name == "-" && n.Args.Length == 1)
            {
                SymbolicNode rest = Strip(n.Args[0], out coefficient);
                coefficient = Negate(coefficient);
                return rest;
            }
            if (n.Type == TermType.Operator && (n.Name == "*" || n.Name == "/"))
                return Fold(n.Name, Strip(n.Args[0], out coefficient), n.Args[1]);
            return n;
        }

        /// <summary>
        /// The square root of a product or quotient of exact squares and even powers; else null.
        /// </summary>
        private static SymbolicNode Root(SymbolicNode n)
        {
            if (n.Exact)
            {
                // Both parts must be perfect squares. The rounded double root is checked by
                // squaring back, so 9/4 gives 3/2 and 8 gives null.
                long p = (long)System.Math.Round(System.Math.Sqrt(n.Num)), q = (long)System.Math.Round(System.Math.Sqrt(n.Den));
                return n.Num >= 0 && p * p == n.Num && q * q == n.Den ? new SymbolicNode(p, q) : null;
            }
            if (n.Type != TermType.Operator || n.Args.Length != 2)
                return null;
            // An even positive integer power halves its exponent: x^4 gives x^2.
            if (n.Name == "^" && n.Args[1].Exact && n.Args[1].Den == 1 && n.Args[1].Num > 0 && n.Args[1].Num % 2 == 0)
                return Fold("^", n.Args[0], Int(n.Args[1].Num / 2));
            // A product or quotient needs roots of both operands; sums and other nodes have none.
            SymbolicNode left = n.Name == "*" || n.Name == "/" ? Root(n.Args[0]) : null, right = left == null ? null : Root(n.Args[1]);
            return right == null ? null : Fold(n.Name, left, right);
        }

        /// <summary>
        /// Takes out the common integer factor of the summands and splits a difference of squares.
        /// </summary>
        private static SymbolicNode Factor(SymbolicNode p)
        {
            List<SymbolicNode> summands = new List<SymbolicNode>();
            Summands(p, summands);
            // A single summand has nothing to take out.
            if (summands.Count < 2)
                return p;
            SymbolicNode[] coefficients = new SymbolicNode[summands.Count], rests = new SymbolicNode[summands.Count];
            for (int k = 0; k < summands.Count; k++)
                rests[k] = Strip(summands[k], out coefficients[k]);
            // g is the gcd of all the coefficients; a fractional coefficient leaves g at 1.
            long g = coefficients.All(c => c.Exact && c.Den == 1) ? coefficients.Aggregate(0L, (s, c) => SymbolicNode.Gcd(s, c.Num)) : 1;
            SymbolicNode rest = p;
            if (g > 1)
            {
                rest = Int(0);
                for (int k = 0; k < summands.Count; k++)
                    rest = Fold("+", rest, Fold("*", Int(coefficients[k].Num / g), rests[k]));
            }
            // With two summands of opposite sign, each side divided by g is tried as a square. x^2
            // - 4 has roots x and 2, giving (x-2)·(x+2), and each factor is factored again; 2·x -
            // 3 has no root of 2 and is kept.
            if (summands.Count == 2 && IsNegative(coefficients[0]) != IsNegative(coefficients[1]))
            {
                // first picks the positive summand, so a - b carries the sign of the original
                // difference.
                int first = IsNegative(coefficients[0]) ? 1 : 0;
                SymbolicNode a = Root(Fold("*", Fold("/", coefficients[first], Int(g)), rests[first]));
                SymbolicNode b = Root(Fold("*", Fold("/", Negate(coefficients[1 - first]), Int(g)), rests[1 - first]));
                if (a != null && b != null)
                    rest = Fold("*", Factor(Fold("-", a, b)), Factor(Fold("+", a, b)));
            }
            // The common factor goes back in front: 2·x^2 - 8 ends as 2 times (x-2)·(x+2).
            return g > 1 ? Fold("*", Int(g), rest) : rest;
        }

        /// <summary>
        /// f brought over one denominator: { numerator, denominator }.
        /// </summary>
        private static SymbolicNode[] Over(SymbolicNode f)
        {
            // An exact number splits into its own numerator and denominator, and variables and
            // calls are over 1.
            if (f.Exact)
                return new[] { Int(f.Num), Int(f.Den) };
            if (f.Type != TermType.Operator)
                return new[] { f, Int(1) };
            // Each operand is brought over one denominator first, and the pairs are then combined.
            SymbolicNode[][] a = f.Args.Select(Over).ToArray();
            SymbolicNode e = f.Args.Length == 2 ? f.Args[1] : null;
            switch (f.Name + a.Length)
            {
                case "-1":
                    return new[] { Negate(a[0][0]), a[0][1] };
                case "+2":
                case "-2":
                    // Equal denominators, compared by text, are kept. Otherwise a/b ± c/d becomes
                    // (a·d ± b·c)/(b·d), so numer(1/x+1/y) gives y + x over x·y.
                    if (Same(a[0][1], a[1][1]))
                        return new[] { Fold(f.Name, a[0][0], a[1][0]), a[0][1] };
                    return new[] { Fold(f.Name, Fold("*", a[0][0], a[1][1]), Fold("*", a[0][1], a[1][0])), Fold("*", a[0][1], a[1][1]) };
                case "*2":
                    return new[] { Fold("*", a[0][0], a[1][0]), Fold("*", a[0][1], a[1][1]) };
                // Division multiplies crosswise: (a/b)/(c/d) gives a·d over b·c.
                case "/2":
                    return new[] { Fold("*", a[0][0], a[1][1]), Fold("*", a[0][1], a[1][0]) };
                case "^2":
                    // Only an integer exponent is spread over both parts, and a negative one swaps
                    // them: (a/b)^-2 gives b^2 over a^2.
                    if (e.Exact && e.Den == 1)
                    {
                        SymbolicNode m = Int(System.Math.Abs(e.Num));
                        SymbolicNode num = Fold("^", a[0][0], m), den = Fold("^", a[0][1], m);
                        return e.Num < 0 ? new[] { den, num } : new[] { num, den };
                    }
                    break;
            }
            // Other operators, and powers with a non-integer exponent, stay whole over 1.
            return new[] { f, Int(1) };
        }

        /// <summary>
        /// The elements of mat(a1;…;an;r;c) in ascending order of their real values; null where
        /// one has none.
        /// </summary>
        private SymbolicNode Sort(SymbolicNode v)
        {
            // The last two arguments of mat are the row and column counts, so n counts the
            // elements.
            int n = v.Args.Length - 2;
            if (v.Type != TermType.Function || v.Name != Functions.Mat || n < 1)
                return null;
            double[] values = new double[n];
            // Every element needs a real value from TryReal, or nothing is sorted.
            for (int k = 0; k < n; k++)
                if (!TryReal(v.Args[k], out values[k]))
                    return null;
            // The nodes are ordered by their computed values but kept as written; OrderBy is
            // stable, so equal values keep their order.
            SymbolicNode[] sorted = v.Args.Take(n).Select((a, k) => new { a, k }).OrderBy(p => values[p.k]).Select(p => p.a).ToArray();
            // Row and column counts are appended unchanged, so the shape stays the same.
            return new SymbolicNode(v.Name, v.Type, sorted.Concat(v.Args.Skip(n)).ToArray());
        }
    }
}
