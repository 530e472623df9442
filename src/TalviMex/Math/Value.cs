using System;
using TalviMex.Manager;

namespace TalviMex.Math
{
    /// <summary>
    /// A numeric value: a complex number or a matrix of them.
    /// </summary>
    public class Value
    {
        public Term[] ToTerms(int decimalPlaces, int exponentialThreshold)
        {
            return ToTerms(decimalPlaces, exponentialThreshold, FractionsType.Decimal);
        }

        public Term[] ToTerms(int decimalPlaces, int exponentialThreshold, FractionsType fractionsType)
        {
            throw new NotImplementedException();
        }
    }
}
