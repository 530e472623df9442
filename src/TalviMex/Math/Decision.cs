using System;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// Evaluates formulas.
    /// </summary>
    public static partial class Decision
    {
        public static Result NumericCalculation(Term[] terms, ref Store store)
        {
            throw new NotImplementedException();
        }
    }
}
