/*
 * Turns formula text into postfix terms with a shunting-yard scan, and turns postfix terms back
 * into text. ToTerms walks the text once and switches between expecting an operand and expecting
 * an operator. Operands go straight to the output, while binary operators, unary signs and open
 * brackets wait on a stack of Pending entries. They leave that stack when a lower-priority
 * operator, a separator, a closing bracket or the end of the text pops them. ToText replays the
 * terms on a stack of (text, priority) pairs and adds brackets only where Priority and
 * RightAssociative require them, so both directions share one priority table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// Converts between the linear text of a formula and its terms in postfix order.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Characters read as binary operators when an operator is expected; the centred dot is
        /// read as '*'. '+', '-', '±' and '%' also appear in Unary, and the parser state alone
        /// decides which set applies.
        /// </summary>
        private const string Binary = "+-*/^≡≠<>≤≥←=—|¤&%±†·";
        private const string Unary = "+-~±%";
        /// <summary>
        /// Unary signs bind tighter than '*' (7) and looser than '^' (9): -2^2 parses as -(2^2),
        /// while -a*b parses as (-a)*b.
        /// </summary>
        private const int UnaryPriority = 8;

        /// <summary>
        /// Priority of a binary operator; a higher one binds tighter.
        /// </summary>
        private static int Priority(string op)
        {
            // ToText reads the same table, so a change here moves the brackets in written text as
            // well as in parsing. Any operator not listed, such as '*', '/', '%' or '†', falls to
            // priority 7.
            switch (op)
            {
                case "←": return 1;
                case "=": case "—": return 2;
                case "|": case "¤": return 3;
                case "&": return 4;
                case "≡": case "≠": case "<": case ">": case "≤": case "≥": return 5;
                case "+": case "-": case "±": return 6;
                case "^": return 9;
                case "!": return 10;
            }
            return 7;
        }

        /// <summary>
        /// '^' and '←' group from the right, so a^b^c is a^(b^c); both ToTerms and ToText rely on
        /// this.
        /// </summary>
        private static bool RightAssociative(string op)
        {
            return op == "^" || op == "←";
        }

        // An entry of the operator stack: an operator, or an open bracket that belongs to the call
        // named in Value (null for a plain bracket).
        private class Pending
        {
            /// <summary>
            /// Operator text, or for a bracket the function name; null marks a plain bracket, which
            /// is how a separator outside a call is detected.
            /// </summary>
            public string Value;
            /// <summary>
            /// Only compared for operators; the pop loops stop at brackets before reading it.
            /// </summary>
            public int Priority;
            public bool Bracket;
            /// <summary>
            /// '(' or '{', checked against the closing character; a call bracket always records
            /// '('.
            /// </summary>
            public char Opening;
            /// <summary>
            /// For an operator, its operand count; for a call bracket, the separators seen so far,
            /// so the call gets Args + 1 arguments, or none for an empty call.
            /// </summary>
            public int Args;
        }

        /// <summary>
        /// Parses text into postfix terms. Text that is not a well-formed formula throws a
        /// FormatException.
        /// </summary>
        public static Term[] ToTerms(string text)
        {
            List<Term> output = new List<Term>();
            Stack<Pending> stack = new Stack<Pending>();
            // true while the next token must start an operand (number, name, bracket or unary
            // sign), false while an operator, separator or closing bracket must follow. Starting
            // true makes empty text end with the incomplete-formula error.
            bool operand = true;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (operand)
                {
                    if (char.IsDigit(c) || c == GlobalParams.DecimalSymbol)
                    {
                        int start = i;
                        // Digits and decimal symbols are taken as one run and kept as text; the
                        // number is only parsed at evaluation.
                        while (i < text.Length && (char.IsDigit(text[i]) || text[i] == GlobalParams.DecimalSymbol))
                            i++;
                        output.Add(new Term(text.Substring(start, i - start), TermType.Number, 0));
                        operand = false;
                    }
                    else if (char.IsLetter(c) || c == '_')
                    {
                        int start = i;
                        while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                            i++;
                        string name = text.Substring(start, i - start);
                        // Only a '(' directly after the name makes a call. With a space between,
                        // the name becomes a variable and the bracket then fails with 'Operator
                        // expected'.
                        if (i < text.Length && text[i] == '(')
                        {
                            // The call bracket keeps the function name until its ')' emits the
                            // Function term; operand stays true because an argument or ')'
                            // follows.
                            stack.Push(new Pending { Value = name, Bracket = true, Opening = '(' });
                            i++;
                        }
                        else
                        {
                            output.Add(new Term(name, TermType.Variable, 0));
                            operand = false;
                        }
                    }
                    else if (c == '∞' || c == '#')
                    {
                        // '∞' and '#' are one-character names, left as Variable terms for the
                        // evaluator to resolve.
                        output.Add(new Term(c.ToString(), TermType.Variable, 0));
                        operand = false;
                        i++;
                    }
                    else if (c == '(' || c == '{')
                    {
                        // A plain grouping bracket that emits nothing when it closes.
                        stack.Push(new Pending { Bracket = true, Opening = c });
                        i++;
                    }
                    else if (c == ')' && stack.Count > 0 && stack.Peek().Bracket && stack.Peek().Value != null && stack.Peek().Args == 0)
                    {
                        // An empty call such as f().
                        output.Add(new Term(stack.Pop().Value, TermType.Function, 0));
                        // Only a call with no separator seen qualifies, so a separator followed
                        // directly by ')' still fails as a missing operand.
                        operand = false;
                        i++;
                    }
                    else if (Unary.IndexOf(c) >= 0)
                    {
                        // The sign waits with priority 8 and one operand, and nothing is popped
                        // here: --x stacks two signs, giving x - -.
                        stack.Push(new Pending { Value = c.ToString(), Priority = UnaryPriority, Args = 1 });
                        i++;
                    }
                    else
                        throw new FormatException("Operand expected at position " + (i + 1) + ".");
                    continue;
                }
                // The operand of postfix '!' is already in the output, so '!' is emitted at once
                // and an operator is still expected. This makes it bind tighter than anything on
                // the stack: -3! gives 3 ! - and 2^3! gives 2 3 ! ^.
                if (c == '!')
                {
                    output.Add(new Term("!", TermType.Operator, 1));
                }
                else if (Binary.IndexOf(c) >= 0)
                {
                    string op = c == '·' ? "*" : c.ToString();
                    int priority = Priority(op);
                    // Pops the operators that must apply before this one: those of higher
                    // priority, or of equal priority when this one groups left. For a-b+c, '-' is
                    // popped when '+' arrives, giving a b - c +; for a^b^c, the first '^' stays,
                    // giving a b c ^ ^. A bracket stops the popping.
                    while (stack.Count > 0 && !stack.Peek().Bracket
                        && (stack.Peek().Priority > priority || (stack.Peek().Priority == priority && !RightAssociative(op))))
                        Emit(output, stack.Pop());
                    stack.Push(new Pending { Value = op, Priority = priority, Args = 2 });
                    operand = true;
                }
                else if (c == GlobalParams.ArgumentsSeparator || c == ')' || c == '}')
                {
                    // A separator or closing bracket ends the current argument or group, so every
                    // operator above the nearest bracket is emitted first.
                    while (stack.Count > 0 && !stack.Peek().Bracket)
                        Emit(output, stack.Pop());
                    // No bracket left means a separator or closing bracket without its opening
                    // one.
                    if (stack.Count == 0)
                        throw new FormatException("Unexpected '" + c + "' at position " + (i + 1) + ".");
                    Pending open = stack.Peek();
                    if (c == GlobalParams.ArgumentsSeparator)
                    {
                        if (open.Value == null)
                            throw new FormatException("Argument separator outside a call at position " + (i + 1) + ".");
                        // The bracket stays open and only its argument count grows; the next
                        // argument must again start with an operand.
                        open.Args++;
                        operand = true;
                    }
                    else
                    {
                        // ')' must close '(' and '}' must close '{'; because call brackets record
                        // '(', f(x} is rejected.
                        if ((c == ')') != (open.Opening == '('))
                            throw new FormatException("Mismatched bracket at position " + (i + 1) + ".");
                        stack.Pop();
                        // A plain bracket vanishes. A call emits its Function term after all its
                        // argument terms, with one more argument than separators seen, so f(a;b)
                        // gives a b f with 2.
                        if (open.Value != null)
                            output.Add(new Term(open.Value, TermType.Function, open.Args + 1));
                    }
                }
                else
                    throw new FormatException("Operator expected at position " + (i + 1) + ".");
                i++;
            }
            // Ending after an operator or a unary sign, or with no tokens at all, leaves the
            // formula incomplete.
            if (operand)
                throw new FormatException("The formula is incomplete.");
            while (stack.Count > 0)
            {
                // A bracket still on the stack was never closed; the operators left are emitted
                // last-pushed first.
                if (stack.Peek().Bracket)
                    throw new FormatException("Missing closing bracket.");
                Emit(output, stack.Pop());
            }
            return output.ToArray();
        }

        /// <summary>
        /// The operand count, 1 or 2, travels with the term so that the evaluator and ToText know
        /// how many operands to take.
        /// </summary>
        private static void Emit(List<Term> output, Pending op)
        {
            output.Add(new Term(op.Value, TermType.Operator, op.Args));
        }

        /// <summary>
        /// Writes postfix terms as linear text, with the brackets their order needs; a product
        /// is written with a centred dot.
        /// </summary>
        public static string ToText(Term[] terms)
        {
            // Each entry holds the text of a sub-expression and the priority of its outermost
            // operator; 100 marks atoms and calls, which never need brackets.
            Stack<KeyValuePair<string, int>> stack = new Stack<KeyValuePair<string, int>>();
            // Binary operators are picked by ArgsCount 2. '!' is written postfix and other unary
            // operators prefix, each with a non-atomic operand bracketed, as in (a+b)! and -(a+b).
            // Numbers and variables are atoms.
            foreach (Term term in terms)
            {
                if (term.Type == TermType.Function)
                {
                    string[] args = new string[term.ArgsCount];
                    // Arguments are popped in reverse so that args keeps the written order.
                    for (int k = term.ArgsCount - 1; k >= 0; k--)
                        args[k] = stack.Pop().Key;
                    stack.Push(new KeyValuePair<string, int>(term.Value + "(" + string.Join(GlobalParams.ArgumentsSeparator.ToString(), args) + ")", 100));
                }
                else if (term.Type == TermType.Operator && term.ArgsCount == 2)
                {
                    int priority = Priority(term.Value);
                    KeyValuePair<string, int> right = stack.Pop();
                    KeyValuePair<string, int> left = stack.Pop();
                    bool rightAssociative = RightAssociative(term.Value);
                    // The left operand is bracketed when it binds looser, or equally under a
                    // right-grouping operator: in terms a b ^ c ^, the left part a^b has priority
                    // 9 and becomes (a^b)^c.
                    string l = Bracket(left, left.Value < priority || (rightAssociative && left.Value == priority));
                    // The right operand is bracketed when it binds looser, equally under a
                    // left-grouping operator, or whenever it is a unary sign: a b c - - gives
                    // a-(b-c), and 2 times unary -3 gives 2·(-3).
                    string r = Bracket(right, right.Value < priority || (!rightAssociative && right.Value == priority) || right.Value == UnaryPriority);
                    // Products are written with '·', which ToTerms reads back as '*'.
                    stack.Push(new KeyValuePair<string, int>(l + (term.Value == "*" ? "·" : term.Value) + r, priority));
                }
                else if (term.Type == TermType.Operator && term.Value == "!")
                    stack.Push(new KeyValuePair<string, int>(Bracket(stack.Pop(), true) + "!", 10));
                else if (term.Type == TermType.Operator)
                    stack.Push(new KeyValuePair<string, int>(term.Value + Bracket(stack.Pop(), true), UnaryPriority));
                else
                    stack.Push(new KeyValuePair<string, int>(term.Value, 100));
            }
            // If the terms leave several parts, they are joined bottom to top: ToArray lists the
            // stack from the top, and each part is inserted at the front. No terms give an empty
            // string.
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, int> part in stack.ToArray())
                text.Insert(0, part.Key);
            return text.ToString();
        }

        /// <summary>
        /// Even when the caller asks for brackets, atoms and calls (priority 100) are left bare.
        /// </summary>
        private static string Bracket(KeyValuePair<string, int> part, bool always)
        {
            return always && part.Value < 100 ? "(" + part.Key + ")" : part.Key;
        }
    }
}
