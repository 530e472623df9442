/*
 * Checks the data the dialogs are built from: the loaded language string tables, the function
 * catalog with its order, sections and row numbers, the grouping both function dialogs display,
 * and the parsing of snippet text files into a header and expression lines. The catalog test pins
 * the exact sequence of entries, so adding, removing or reordering an entry means changing the
 * expected strings here too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalviMex.Desktop;
using TalviMex.Manager;
using Xunit;

namespace TalviMex.Tests
{
    public class ManagerTests
    {
        [Fact]
        public void LanguageFileHoldsTheStringsTheDialogsRead()
        {
            Assert.Equal("TalviMex", GlobalParams.StringsGUI[74]);
            Assert.Equal("Bitwise xor", GlobalParams.StringsToolTip[62]);
            // These indices must hold non-empty GUI strings. The tooltip set below uses
            // Range(start, count), giving 29–37, 40, 44, 52–62 and 126–150.
            int[] gui = { 1, 74, 88, 89, 90, 91, 92, 93, 94, 95, 96, 97, 98, 128, 146, 158, 188, 189, 190, 207, 245, 246, 518, 519, 520, 521 };
            IEnumerable<int> tips = Enumerable.Range(29, 9).Concat(new[] { 40, 44 }).Concat(Enumerable.Range(52, 11)).Concat(Enumerable.Range(126, 25));
            Assert.All(gui, i => Assert.False(string.IsNullOrEmpty(GlobalParams.StringsGUI[i]), "GUI " + i));
            Assert.All(tips, i => Assert.False(string.IsNullOrEmpty(GlobalParams.StringsToolTip[i]), "ToolTip " + i));
        }

        [Fact]
        public void CatalogHoldsTheRowsOfTheCatalogTable()
        {
            // Holds one name/arity pair per entry, in catalog order. Repeated names such as int,
            // log, element and round differ only in parameter count.
            const string names = "diff/2 int/2 factor/1 sin/1 cos/1 tan/1 cot/1 sec/1 csc/1 arcsin/1 arccos/1 arctan/1 arccot/1 arcsec/1 "
                + "abs/1 sinh/1 cosh/1 tanh/1 arcosh/1 arsinh/1 artanh/1 sech/1 coth/1 csch/1 arsech/1 log/1 log/2 gcd/2 sqrt/1 nthroot/2 "
                + "trace/1 sign/1 det/1 rank/1 transpose/1 inverse/1 arg/1 element/3 minor/3 cofactor/3 mat/3 matrix/3 exp/1 erf/1 int/4 lim/3 "
                + "col/2 row/2 element/2 resize/3 rows/1 cols/1 complex/2 polar/2 sum/4 product/4 Re/1 Im/1 mean/1 floor/1 norm1/1 norminf/1 "
                + "submatrix/5 eval/1 ln/1 round/2 combin/2 identity/1 max/1 if/3 Gamma/1 solve/2 for/4 try/2 while/2 block/3 range/2 "
                + "appendfile/2 writefile/2 readfile/1 fileexists/1 lcm/2 random/1 numer/1 stack/2 sort/1 augment/2 round/1 linterp/3 "
                + "cinterp/3 pinterp/3 eigenvals/1 eigenvecs/1 normfro/1 median/1 sortrows/2 sortcols/2 stdev/1";
            // Holds one letter per entry, found by indexing the section's enum value into
            // "AXTMSDCP", so its length must equal the 98 entries. No entry maps to index 0.
            const string sections = "MMMTTTTTTTTTTTMTTTTTTTTTTMMMMMXMXXXXCXXXXXMSMMXXXXXXCCMMCCSMXXXMMMSXSPSMPPPPXDDDDMSMXXXMSSSXXXSXXS";
            List<FunctionInfo> all = FunctionCatalog.Entries;
            Assert.Equal(names, string.Join(" ", all.Select(f => f.Name + "/" + f.ParamCount)));
            Assert.Equal(sections, new string(all.Select(f => "AXTMSDCP"[(int)f.Section]).ToArray()));
            // Rows must run from 0 to 97 with no gaps, in the same order as the list.
            Assert.Equal(Enumerable.Range(0, 98), all.Select(f => f.Row));
            Assert.Equal("rows r1..r2, columns c1..c2", all[62].Description);
        }

        [Fact]
        public void BothDialogsListTheFunctionsOfEachGroup()
        {
            using (InsertFunctionDialog dialog = new InsertFunctionDialog())
            using (FunctionPickerDialog picker = new FunctionPickerDialog())
            {
                ListBox groups = List(dialog, "listBox2"), functions = List(dialog, "listBoxFunctions");
                ListBox pickerGroups = List(picker, "lbG"), pickerFunctions = List(picker, "lb");
                // Group 0 lists every entry. Groups 1 to 7 list only the entries whose section
                // value equals the group index.
                for (int g = 0; g < 8; g++)
                {
                    groups.SelectedIndex = g;
                    pickerGroups.SelectedIndex = g;
                    IEnumerable<int> rows = FunctionCatalog.Entries.Where(f => g == 0 || (int)f.Section == g).Select(f => f.Row);
                    // The function dialog's rows are sorted before comparing, so it may order its
                    // items another way. The picker must keep catalog order exactly.
                    Assert.Equal(rows, functions.Items.Cast<InsertFunctionDialog.ListBoxItem>().Select(i => i.ExampleIndex).OrderBy(r => r));
                    Assert.Equal(rows, pickerFunctions.Items.Cast<MainForm.ItemRecord>().Select(i => i.lineId));
                    // Changing the group must select the first function again in both dialogs.
                    Assert.Equal(0, functions.SelectedIndex);
                    Assert.Equal(0, pickerFunctions.SelectedIndex);
                }
                // Group 3's items are sorted alphabetically. A name that occurs twice shows its
                // arity in parentheses, as with int (2) and int (4).
                groups.SelectedIndex = 3;
                Assert.Equal("abs, diff, eval, exp, factor, floor, gcd, int (2), int (4), lcm, lim, ln, log (1), log (2), nthroot, numer, "
                    + "product, round (1), round (2), sign, solve, sqrt, sum", string.Join(", ", functions.Items.Cast<object>()));
            }
        }

        [Fact]
        public void SnippetFilesGiveTheirHeaderAndExpressions()
        {
            // A new GUID gives a path that does not exist yet. The first call therefore covers the
            // missing-folder case, and the second the empty-folder case.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.Empty(DataFiles.LoadFilesInfo(folder));
            Directory.CreateDirectory(folder);
            Assert.Empty(DataFiles.LoadFilesInfo(folder));
            // Header lines of the form "Key: value" come first, and a blank line ends them. b.txt
            // has no header, so its title stays null, and its blank line is dropped from the
            // expressions.
            File.WriteAllText(Path.Combine(folder, "a.txt"), "Title: Roots\nDescription: Both roots\nAuthor: Ann\nCompany: Co\nTranslator: Tom\nShortcut: r\n\nsolve(x^2-1;x)\nx+1\n");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "1+2\n\n3*4\n");
            List<DataFile> files = DataFiles.LoadFilesInfo(folder);
            // The folder is gone before any assertion runs, so LoadFilesInfo must already have
            // read every file's header and lines.
            Directory.Delete(folder, true);

            // files[0] is expected to be a.txt and files[1] b.txt.
            MetaInfo meta = files[0].MetaInfo;
            Assert.Equal("Roots|Both roots|Ann|Co|Tom|r", string.Join("|", meta.Title, meta.Description, meta.Author, meta.Company, meta.Translator, files[0].Shortcut));
            Assert.Equal("Roots", files[0].ToString());
            Assert.Equal(new[] { "solve(x^2-1;x)", "x+1" }, files[0].Lines);
            Assert.Null(files[1].MetaInfo.Title);
            Assert.Equal(new[] { "1+2", "3*4" }, files[1].Lines);
            // Exactly three files in the shipped snippets folder must have a title and a single
            // expression line.
            Assert.Equal(3, DataFiles.LoadFilesInfo(GlobalParams.ApplicationPath + "snippets").Count(f => f.MetaInfo.Title != null && f.Lines.Count == 1));
        }

        /// <summary>
        /// Fetches a private ListBox field by name. An unknown name ends in a
        /// NullReferenceException rather than a failed assertion.
        /// </summary>
        private static ListBox List(Form form, string name)
        {
            return (ListBox)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
