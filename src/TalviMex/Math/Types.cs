using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// How numeric results are written.
    /// </summary>
    public enum FractionsType
    {
        Decimal
    }

    /// <summary>
    /// What a formula region simplifies when it shows a result.
    /// </summary>
    public enum OptimizationType
    {
        Numbers,
        Symbolics
    }

    /// <summary>
    /// Names of built-in functions that the program builds calls with.
    /// </summary>
    public static class Functions
    {
        public const string Mat = "mat";
        public const string Sqrt = "sqrt";
    }

    /// <summary>
    /// Context of one calculation: its settings and the values of bound names.
    /// </summary>
    public class Store
    {
        public FractionsType FractionsTypeNumeric = GlobalParams.FractionsTypeNumeric;
        public System.Collections.Generic.Dictionary<string, Value> Variables = new System.Collections.Generic.Dictionary<string, Value>();
    }

    /// <summary>
    /// Result of a numeric calculation.
    /// </summary>
    public class Result
    {
        public Value Value;

        public Result(Value value)
        {
            Value = value;
        }
    }
}
