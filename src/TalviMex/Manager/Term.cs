namespace TalviMex.Manager
{
    /// <summary>
    /// Kind of a formula term.
    /// </summary>
    public enum TermType
    {
        Number,
        Variable,
        Operator,
        Function
    }

    /// <summary>
    /// One term of a formula in postfix order: a number, a name, an operator with its operand
    /// count, or a function call with its argument count after its arguments.
    /// </summary>
    public class Term
    {
        public string Value;
        public TermType Type;
        public int ArgsCount;

        public Term(string value, TermType type, int argsCount)
        {
            Value = value;
            Type = type;
            ArgsCount = argsCount;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
