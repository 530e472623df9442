using System;
using System.Collections.Generic;
using TalviMex.Manager;
using TalviMex.Math;

/// <summary>
/// The command-line mode: evaluates each argument and writes "expression = result" to standard
/// output, one line each; an argument that fails gives a line with its error.
/// </summary>
internal class ArgumentRunner
{
    public ArgumentRunner(List<string> remaining)
    {
        foreach (string expression in remaining)
        {
            try
            {
                Term[] terms = Converter.ToTerms(expression);
                Store store = new Store();
                Term[] result = Decision.NumericCalculation(terms, ref store).Value.ToTerms(GlobalParams.DecimalPlaces, GlobalParams.ExponentialThreshold, store.FractionsTypeNumeric);
                Console.WriteLine(Converter.ToText(terms) + " = " + Converter.ToText(result));
            }
            catch (Exception e)
            {
                Console.WriteLine(expression + ": " + e.Message);
            }
        }
    }
}
