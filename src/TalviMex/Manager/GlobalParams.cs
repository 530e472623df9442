using TalviMex.Math;

namespace TalviMex.Manager
{
    public static class GlobalParams
    {
        public static char ArgumentsSeparator = ';';
        public static char DecimalSymbol = '.';
        public static int DecimalPlaces = 4;
        public static int ExponentialThreshold = 15;
        public static FractionsType FractionsTypeNumeric = FractionsType.Decimal;
        public static string ApplicationPath = System.AppDomain.CurrentDomain.BaseDirectory;
        public static string[] StringsGUI = new string[600];
        public static string[] StringsToolTip = new string[200];
    }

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

    public class DataFile
    {
        public string FileName;
        public string Shortcut;
        public MetaInfo MetaInfo = new MetaInfo();
        public System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
    }

    public class MetaInfo
    {
        public string Title, Description, Author, Company, Translator;
    }

    public static class DataFiles
    {
        public static DataFile Load(string fileName)
        {
            DataFile f = new DataFile();
            f.Lines.AddRange(System.IO.File.ReadAllLines(fileName));
            return f;
        }

        public static System.Collections.Generic.List<DataFile> LoadFilesInfo(string folder)
        {
            return new System.Collections.Generic.List<DataFile>();
        }
    }
}
