using System;
using System.Collections.Generic;
using System.IO;

namespace TalviMex.Manager
{
    /// <summary>
    /// Header of a snippet or worksheet file.
    /// </summary>
    public class MetaInfo
    {
        public string Title, Description, Author, Company, Translator;
    }

    /// <summary>
    /// A snippet or worksheet file: its header and its expressions, one a line.
    /// </summary>
    public class DataFile
    {
        public string FileName;
        public string Shortcut;
        public MetaInfo MetaInfo = new MetaInfo();
        public List<string> Lines = new List<string>();

        /// <summary>
        /// Lists show the title, or the file name where the file has none.
        /// </summary>
        public override string ToString()
        {
            return MetaInfo.Title ?? Path.GetFileNameWithoutExtension(FileName);
        }
    }

    /// <summary>
    /// Reads snippet and worksheet files: "Key: value" header lines up to the first empty line, then the expressions.
    /// </summary>
    public static class DataFiles
    {
        /// <summary>
        /// The files of a folder in name order; a missing folder gives an empty list.
        /// </summary>
        public static List<DataFile> LoadFilesInfo(string folder)
        {
            List<DataFile> files = new List<DataFile>();
            if (!Directory.Exists(folder))
                return files;
            string[] names = Directory.GetFiles(folder);
            Array.Sort(names, StringComparer.Ordinal);
            foreach (string name in names)
                files.Add(Load(name));
            return files;
        }

        /// <summary>
        /// Reads one file; a file whose first line is no header line has no header.
        /// </summary>
        public static DataFile Load(string fileName)
        {
            DataFile file = new DataFile { FileName = fileName };
            string[] lines = File.ReadAllLines(fileName);
            int i = 0;
            if (lines.Length > 0 && SetHeader(file, lines[0]))
            {
                while (++i < lines.Length && lines[i].Trim().Length > 0)
                    SetHeader(file, lines[i]);
            }
            for (; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length > 0)
                    file.Lines.Add(lines[i]);
            }
            return file;
        }

        /// <summary>
        /// Stores a "Key: value" line in the file's header; false where the line is no header line.
        /// </summary>
        private static bool SetHeader(DataFile file, string line)
        {
            int colon = line.IndexOf(':');
            if (colon < 0)
                return false;
            string value = line.Substring(colon + 1).Trim();
            switch (line.Substring(0, colon).Trim())
            {
                case "Title": file.MetaInfo.Title = value; break;
                case "Description": file.MetaInfo.Description = value; break;
                case "Author": file.MetaInfo.Author = value; break;
                case "Company": file.MetaInfo.Company = value; break;
                case "Translator": file.MetaInfo.Translator = value; break;
                case "Shortcut": file.Shortcut = value; break;
                default: return false;
            }
            return true;
        }
    }
}
