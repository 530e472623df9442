using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// A node of a formula tree: an exact number Num/Den, a number kept as text (Den 0), a name,
    /// or an operator or call with its arguments.
    /// </summary>
    internal sealed class SymbolicNode
    {
        public readonly string Name;
        public readonly TermType Type;
        public readonly SymbolicNode[] Args;
        public readonly long Num, Den;

        public SymbolicNode(string name, TermType type, params SymbolicNode[] args)
        {
            Name = name;
            Type = type;
            Args = args;
        }

        /// <summary>
        /// An exact number, reduced, with a positive denominator.
        /// </summary>
        public SymbolicNode(long num, long den) : this(null, TermType.Number)
        {
            long g = Gcd(num, den) * (den < 0 ? -1 : 1);
            Num = num / g;
            Den = den / g;
        }

        public bool Exact
        {
            get { return Type == TermType.Number && Den != 0; }
        }

        public bool Is(long n)
        {
            return Exact && Num == n && Den == 1;
        }

        public static long Gcd(long a, long b)
        {
            a = System.Math.Abs(a);
            b = System.Math.Abs(b);
            while (b != 0)
            {
                long t = a % b;
                a = b;
                b = t;
            }
            return a;
        }

        /// <summary>
        /// Builds the tree of postfix terms; number text becomes an exact fraction where it fits.
        /// </summary>
        public static SymbolicNode Parse(Term[] terms)
        {
            Stack<SymbolicNode> stack = new Stack<SymbolicNode>();
            foreach (Term term in terms)
            {
                if (term.Type == TermType.Number)
                {
                    stack.Push(ParseNumber(term.Value));
                    continue;
                }
                SymbolicNode[] args = new SymbolicNode[term.Type == TermType.Variable ? 0 : term.ArgsCount];
                for (int k = args.Length - 1; k >= 0; k--)
                    args[k] = stack.Pop();
                stack.Push(new SymbolicNode(term.Value, term.Type, args));
            }
            if (stack.Count != 1)
                throw new System.FormatException("The terms do not form one formula.");
            return stack.Pop();
        }

        private static SymbolicNode ParseNumber(string text)
        {
            int dot = text.IndexOf(GlobalParams.DecimalSymbol);
            long num, den = 1;
            if (dot >= 0 && text.Length - dot - 1 > 18
                || !long.TryParse(dot < 0 ? text : text.Remove(dot, 1), NumberStyles.None, CultureInfo.InvariantCulture, out num))
                return new SymbolicNode(text, TermType.Number);
            for (int k = dot + 1; dot >= 0 && k < text.Length; k++)
                den *= 10;
            return new SymbolicNode(num, den);
        }

        /// <summary>
        /// Appends the node as postfix terms; a negative number is a unary minus of its magnitude.
        /// </summary>
        public void ToTerms(List<Term> terms)
        {
            if (Exact)
            {
                terms.Add(new Term(System.Math.Abs(Num).ToString(CultureInfo.InvariantCulture), TermType.Number, 0));
                if (Num < 0)
                    terms.Add(new Term("-", TermType.Operator, 1));
                if (Den != 1)
                {
                    terms.Add(new Term(Den.ToString(CultureInfo.InvariantCulture), TermType.Number, 0));
                    terms.Add(new Term("/", TermType.Operator, 2));
                }
                return;
            }
            foreach (SymbolicNode arg in Args)
                arg.ToTerms(terms);
            terms.Add(new Term(Name, Type, Args.Length));
        }

        /// <summary>
        /// A text that is equal for equal trees.
        /// </summary>
        public override string ToString()
        {
            if (Exact)
                return Num + "/" + Den;
            return Type == TermType.Number || Type == TermType.Variable ? Name
                : Name + "(" + string.Join(";", Args.Select(a => a.ToString())) + ")";
        }
    }
}
