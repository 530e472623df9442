using System;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// Evaluates formulas.
    /// </summary>
    public static partial class Decision
    {
        /// <summary>
        /// Evaluates postfix terms over complex numbers and matrices; names are read from the
        /// store. Unknown names, functions or operators and wrong arguments throw.
        /// </summary>
        public static Result NumericCalculation(Term[] terms, ref Store store)
        {
            return new Result(new NumericEvaluator(store).Evaluate(terms));
        }
    }
}
