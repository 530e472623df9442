using System;
using System.IO;
using TalviMex.Math;

namespace TalviMex.Manager
{
    /// <summary>
    /// Program settings and the interface strings of the language file in data.
    /// </summary>
    public static class GlobalParams
    {
        public static char ArgumentsSeparator = ';';
        public static char DecimalSymbol = '.';
        public static int DecimalPlaces = 4;
        public static int ExponentialThreshold = 15;
        public static FractionsType FractionsTypeNumeric = FractionsType.Decimal;
        public static string ApplicationPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        public static string[] StringsGUI = new string[600];
        public static string[] StringsToolTip = new string[200];

        /// <summary>
        /// Reads data/language.txt: a [GUI] or [ToolTip] line starts a table, other lines are "index text".
        /// </summary>
        static GlobalParams()
        {
            string[] table = StringsGUI;
            foreach (string line in File.ReadAllLines(Path.Combine(ApplicationPath, "data", "language.txt")))
            {
                if (line.StartsWith("["))
                    table = line == "[GUI]" ? StringsGUI : StringsToolTip;
                else if (line.Length > 0)
                {
                    string[] parts = line.Split(new[] { ' ' }, 2);
                    table[int.Parse(parts[0])] = parts[1];
                }
            }
        }
    }

    /// <summary>
    /// Sections of the function catalog; the second names are the picker's names for the same sections.
    /// </summary>
    public enum FunctionSections
    {
        All,
        Matrix,
        Trigonometric,
        Math,
        Statistic,
        Date,
        Complex,
        Programming,
        Base = Matrix,
        Hyperbolic = Math,
        Extended = Statistic,
        Other = Date,
        EpsToManyFormulas = Complex,
        EpsSpecialArgument = Programming
    }
}
