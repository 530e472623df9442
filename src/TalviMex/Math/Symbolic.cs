using System;
using TalviMex.Manager;

namespace TalviMex.Math
{
    public static partial class Decision
    {
        public static Term[] SymbolicCalculation(Term[] terms, ref Store store)
        {
            throw new NotImplementedException();
        }
    }
}
