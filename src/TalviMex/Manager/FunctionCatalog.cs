using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalviMex.Manager
{
    /// <summary>
    /// One built-in function; Row is its line in the catalog and its row in the examples tables.
    /// </summary>
    public class FunctionInfo
    {
        public string Name;
        public int ParamCount;
        public FunctionSections Section;
        public string Description;
        public int Row;
    }

    /// <summary>
    /// The built-in functions, read from data/functions.txt ("name count section description" a line).
    /// </summary>
    public static class FunctionCatalog
    {
        public static readonly List<FunctionInfo> Entries = new List<FunctionInfo>();

        static FunctionCatalog()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(GlobalParams.ApplicationPath, "data", "functions.txt")))
            {
                string[] parts = line.Split(new[] { ' ' }, 4);
                Entries.Add(new FunctionInfo
                {
                    Name = parts[0],
                    ParamCount = int.Parse(parts[1]),
                    Section = (FunctionSections)Enum.Parse(typeof(FunctionSections), parts[2]),
                    Description = parts[3],
                    Row = Entries.Count
                });
            }
        }

        /// <summary>
        /// The entries of a section in row order; All gives every entry.
        /// </summary>
        public static IEnumerable<FunctionInfo> InSection(FunctionSections section)
        {
            return Entries.Where(f => section == FunctionSections.All || f.Section == section);
        }
    }
}
