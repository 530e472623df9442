/*
 * Shows a modal dialog for picking a math function to insert, with a category list, a function
 * list, a read-only description box and a rendered preview of a worked example. Selecting a
 * function looks up its ListBoxItem and shows its Description. It then uses the item's
 * ExampleIndex row in the examples table to build a call string. That string is parsed, optionally
 * evaluated numerically or symbolically, and drawn to a bitmap by an off-screen MathRegion. Insert
 * closes the dialog with OK only while a function is selected, and the caller then reads
 * GetFunction for the text to insert.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using TalviMex.Math;
using TalviMex.Manager;

namespace TalviMex.Desktop
{
    /// <summary>
    /// Provides insert command function.
    /// </summary>
    public partial class InsertFunctionDialog : Form
    {
        /// <summary>
        /// Preview table with one row per ExampleIndex. Column 0 is the argument text placed
        /// between "(" and ")" after the function name. Column 1 picks the preview mode: "="
        /// evaluates numerically, "—" evaluates symbolically, and any other value is appended
        /// literally after the closing parenthesis without evaluation.
        /// </summary>
        private string[,] examples;
        /// <summary>
        /// Off-screen math renderer used only to turn the example terms into a bitmap for
        /// exampleImage, so each preview reuses one instance.
        /// </summary>
        private TalviMex.Control.MathRegion math;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Category list; it gets eight entries, so its indices run from 0 to 7.
        /// </summary>
        private ListBox listBox2;
        private TextBox textBox1;
        private Button buttonInsert;
        private Button buttonCancel;
        /// <summary>
        /// Function list whose items are cast to ListBoxItem wherever they are read, so every item
        /// added to it must be a ListBoxItem.
        /// </summary>
        private ListBox listBoxFunctions;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Shows the rendered example as its BackgroundImage, centered. Each new preview replaces
        /// and disposes the previous bitmap.
        /// </summary>
        private PictureBox exampleImage;
        private Label label3;
        private Label label4;

        /// <summary>
        /// Order matters here: the examples table and the renderer are set up first, then the
        /// controls are created, and only then are the list selections set. The selections raise
        /// SelectedIndexChanged handlers that read both the table and the renderer.
        /// </summary>
        public InsertFunctionDialog()
        {
            // Rows are built with GlobalParams.ArgumentsSeparator and GlobalParams.DecimalSymbol
            // rather than fixed characters, so the example text matches the parser's current
            // settings. Rows of { null, null } preview as name(#): a null str is replaced by "#",
            // and a null append falls into the literal branch, where concatenating null adds
            // nothing.
            examples = new string[,] { { "x^2" + GlobalParams.ArgumentsSeparator + "x", "—"},
                { null, null },
                { "a^2-b^2", "—"},

                { "1", "=" },
                { "1", "=" },
                { "1", "=" },
                { "1", "=" },
                { "1", "=" },
                { "1", "=" },
                { "1", "=" },
                { "0", "=" },
                { "0", "=" },
                { "0", "=" },
                { "2", "=" },
                { "-6", "=" },
                { "0", "="},
                { "1", "="},
                { "∞", "—" },
                { "1", "—" },
                { "0", "=" },
                { "0", "=" },
                { "0", "=" },
                { "1", "=" },
                { "1", "=" },
                { "1", "=" },
                { "10", "=" },
                { "8" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { "20" + GlobalParams.ArgumentsSeparator + "10", "=" },
                { "16", "=" },
                { "8" + GlobalParams.ArgumentsSeparator + "3", "=" },

                { Functions.Mat + "(3" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" + GlobalParams.ArgumentsSeparator
                    + "1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                { "-1", "=" },

                { Functions.Mat + "(3" + GlobalParams.ArgumentsSeparator + "i" + GlobalParams.ArgumentsSeparator + "-5" + GlobalParams.ArgumentsSeparator
                    + "1" + GlobalParams.ArgumentsSeparator + "3" + GlobalParams.ArgumentsSeparator + "i" + GlobalParams.ArgumentsSeparator
                    + "i" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "3" + GlobalParams.ArgumentsSeparator + "3)", "=" },
                { Functions.Mat + "(4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator
                    + "3" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator
                    + "3" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" + GlobalParams.ArgumentsSeparator + "3)", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },

                { "3+3*i", "=" },

                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6" + GlobalParams.ArgumentsSeparator + "7" 
                    + GlobalParams.ArgumentsSeparator + "8" + GlobalParams.ArgumentsSeparator + "9" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6" + GlobalParams.ArgumentsSeparator + "7" 
                    + GlobalParams.ArgumentsSeparator + "8" + GlobalParams.ArgumentsSeparator + "9" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6" + GlobalParams.ArgumentsSeparator + "7" 
                    + GlobalParams.ArgumentsSeparator + "8" + GlobalParams.ArgumentsSeparator + "9" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "2", "=" },

                { "1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" + GlobalParams.ArgumentsSeparator + "4" 
                    + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6" + GlobalParams.ArgumentsSeparator + "2" 
                    + GlobalParams.ArgumentsSeparator + "3", "" },

                { "1+2" + GlobalParams.ArgumentsSeparator + "-3-4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "1", "=" },
                { "1", "=" },
                { "∞", "=" },
                { "x" + GlobalParams.ArgumentsSeparator + "x" + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { null, null },

                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6"
                    + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "1", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6"
                    + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2"
                    + GlobalParams.ArgumentsSeparator + "1)" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6"
                    + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "2"
                    + GlobalParams.ArgumentsSeparator + "2", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6"
                    + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3)", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6"
                    + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3)", "=" },

                { "3" + GlobalParams.ArgumentsSeparator + "4", "=" },
                { "5" + GlobalParams.ArgumentsSeparator + "0" + GlobalParams.DecimalSymbol + "9273", "=" },
                { "(1/{n!})" + GlobalParams.ArgumentsSeparator + "n" + GlobalParams.ArgumentsSeparator + "0" + GlobalParams.ArgumentsSeparator + "25", "=" },
                { "n" + GlobalParams.ArgumentsSeparator + "n" + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "5", "=" },
                { "5+i*2", "=" },
                { "5+i*2", "=" },
                { Functions.Mat + "(5" + GlobalParams.ArgumentsSeparator + "-6" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator
                    + "3" + GlobalParams.ArgumentsSeparator + "1)", "=" },
                { "0", "=" },
                { Functions.Mat + "(-1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "-3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                { Functions.Mat + "(-1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "-3"
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6" + GlobalParams.ArgumentsSeparator + "7" 
                    + GlobalParams.ArgumentsSeparator + "8" + GlobalParams.ArgumentsSeparator + "9" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "3)" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3"
                    + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "3", "=" },
                { null, null },

                { "e", "=" },
                { "e" + GlobalParams.ArgumentsSeparator + "2", "=" },
                { "8" + GlobalParams.ArgumentsSeparator + "2", "=" },

                        { "2", "="},
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator+ "3" + GlobalParams.ArgumentsSeparator+
                    "4" + GlobalParams.ArgumentsSeparator + "5" + GlobalParams.ArgumentsSeparator + "6" + GlobalParams.ArgumentsSeparator+
                    "2" + GlobalParams.ArgumentsSeparator + "3)", "=" },

                { "0≡1" + GlobalParams.ArgumentsSeparator + "1" + GlobalParams.ArgumentsSeparator + "0", "=" },

        { "10", "="},
                { "x^2+4*x" + GlobalParams.ArgumentsSeparator + "x", "=" },{"j←1"+GlobalParams.ArgumentsSeparator+"j≤5"+GlobalParams.ArgumentsSeparator+"j←j+1"+GlobalParams.ArgumentsSeparator+"k←k*j", "" },
                { null, null },
                {"a<b"+GlobalParams.ArgumentsSeparator+"a←a+1","" },
                {"a←1"+GlobalParams.ArgumentsSeparator+"b←2"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"1","" },
                {"2"+GlobalParams.ArgumentsSeparator+"4","=" },
                { null, null },
                {"a+b"+GlobalParams.ArgumentsSeparator+"fileName","=1" },

                { "fileName", "—a+b" },
                { "fileName", "=1"
                },
                {"3"+GlobalParams.ArgumentsSeparator+"5","="},

                { "10", "=" },
                { "a/b+c", "—" },
                {Functions.Mat + "(3"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"-2"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"3)"+GlobalParams.ArgumentsSeparator+Functions.Mat
                    +"(5"+GlobalParams.ArgumentsSeparator+"-6"+GlobalParams.ArgumentsSeparator+"5"+GlobalParams.ArgumentsSeparator+"-3"+GlobalParams.ArgumentsSeparator+"0"
                    +GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"3)", "="},
                {Functions.Mat+"(5"+GlobalParams.ArgumentsSeparator+"-6"+GlobalParams.ArgumentsSeparator+Functions.Sqrt+"(3)"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)", "—"},
                {Functions.Mat+"(3"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"-2"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+Functions.Mat
                    +"(5"+GlobalParams.ArgumentsSeparator+"-6"+GlobalParams.ArgumentsSeparator+"5"+GlobalParams.ArgumentsSeparator+"-3"+GlobalParams.ArgumentsSeparator+"0"
                    +GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"2)", "="},
                { "e", "—" },
                {Functions.Mat+"(1"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"3"
                    +GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+Functions.Mat
                    +"(2"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"4"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.DecimalSymbol+"5", "=" },
                        { Functions.Mat+"(1"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"3"
                    +GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+Functions.Mat
                    +"(2"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"4"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.DecimalSymbol+"5", "=" },
                                                { Functions.Mat+"(1"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"3"
                    +GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+Functions.Mat
                    +"(2"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"4"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.DecimalSymbol+"5", "=" },



                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                { Functions.Mat + "(1" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "3" 
                    + GlobalParams.ArgumentsSeparator + "4" + GlobalParams.ArgumentsSeparator + "2" + GlobalParams.ArgumentsSeparator + "2)", "=" },
                {Functions.Mat+"(7"+GlobalParams.ArgumentsSeparator+"-1"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)","=" },
                {Functions.Mat+"(3"+GlobalParams.ArgumentsSeparator+"0"+GlobalParams.ArgumentsSeparator+"-5"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"0"
                                +GlobalParams.ArgumentsSeparator+"0"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"3)"+GlobalParams.ArgumentsSeparator+"1", "=" },
                {Functions.Mat+"(3"+GlobalParams.ArgumentsSeparator+"0"+GlobalParams.ArgumentsSeparator+"-5"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"0"
                    +GlobalParams.ArgumentsSeparator+"0"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"1"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"3)"+GlobalParams.ArgumentsSeparator+"1", "=" },
                {Functions.Mat+"(7"+GlobalParams.ArgumentsSeparator+"-1"+GlobalParams.ArgumentsSeparator+"2"+GlobalParams.ArgumentsSeparator+"3"+GlobalParams.ArgumentsSeparator+"1)","=" }
            };

            // Colors come from SystemColors so the preview follows the Windows theme. WarningColor
            // is set explicitly to red.
            math = new TalviMex.Control.MathRegion();
            math.FontHeight = 10;
            math.TextColor = SystemColors.WindowText;
            math.SelectedTextColor = SystemColors.HighlightText;
            math.BackColor = SystemColors.Window;
            math.SelectedBackColor = SystemColors.Highlight;
            math.WarningColor = Color.Red;

            // Creates every control and wires its events. None of the controls exist before this
            // call, so all code touching exampleImage or the list boxes must come after it.
            InitializeComponent();

            // White background and a single border so the preview bitmap stands out from the
            // dialog surface.
            exampleImage.BackColor = Color.White;
            exampleImage.BorderStyle = BorderStyle.FixedSingle;

            // Clearing first keeps the list to exactly the eight localized category labels added
            // below.
            listBox2.Items.Clear();
            listBox2.Items.Add(GlobalParams.StringsGUI[91]);
            listBox2.Items.Add(GlobalParams.StringsGUI[92]);
            listBox2.Items.Add(GlobalParams.StringsGUI[93]);
            listBox2.Items.Add(GlobalParams.StringsGUI[94]);
            listBox2.Items.Add(GlobalParams.StringsGUI[95]);
            listBox2.Items.Add(GlobalParams.StringsGUI[146]);
            listBox2.Items.Add(GlobalParams.StringsGUI[245]);
            listBox2.Items.Add(GlobalParams.StringsGUI[246]);
            // Moving the selection from -1 to 0 raises listBox2's SelectedIndexChanged event
            // through the handler wired in InitializeComponent.
            listBox2.SelectedIndex = 0;

            // Setting index 0 throws ArgumentOutOfRangeException if the function list is empty at
            // this point. If it does hold items, the change raises
            // listBoxFunctions_SelectedIndexChanged and draws the first preview.
            listBoxFunctions.SelectedIndex = 0;
        }

        /// <summary>
        /// Label that will be inserted in region at insert function.
        /// </summary>
        public string GetFunction
        {
            // Returns the function name, an opening parenthesis and ChildCount - 1 separators,
            // with no closing parenthesis. For a name "f" with ChildCount 3, the result is "f("
            // followed by two separators. A ChildCount of 0 or 1 gives just "f(". The getter reads
            // the selected item directly, so it throws when SelectedIndex is -1; it is meant to be
            // read after the dialog returns OK, which buttonInsert_Click sets only with a
            // selection.
            get
            {
                ListBoxItem item = (ListBoxItem)listBoxFunctions.Items[listBoxFunctions.SelectedIndex];
                string str = item.Name + "(";
                // Starting at 1 yields one separator fewer than the argument count, which is the
                // number needed between arguments.
                for (int i = 1; i < item.ChildCount; i++)
                    str += GlobalParams.ArgumentsSeparator;
                return str;
            }
        }

        /// <summary>
        /// Establish language GUI strings.
        /// </summary>
        private void LangSel()
        {
            // Runs from the Load handler, so every caption is filled in before the dialog is first
            // shown.
            this.buttonInsert.Text = GlobalParams.StringsGUI[89];
            this.buttonCancel.Text = GlobalParams.StringsGUI[90];
            this.label1.Text = GlobalParams.StringsGUI[97];
            this.label2.Text = GlobalParams.StringsGUI[96];
            this.label3.Text = GlobalParams.StringsGUI[190];
            this.label4.Text = GlobalParams.StringsGUI[189];
            // The window title joins two localized strings with " - ".
            this.Text = GlobalParams.StringsGUI[74] + " - " + GlobalParams.StringsGUI[88];
        }

        private void Functions_Load(object sender, EventArgs e)
        {
            LangSel();
        }

        /// <summary>
        /// Maps a category number to a FunctionSections value. 1 to 7 give specific sections, and
        /// any other value, including 0, negative numbers or anything above 7, gives
        /// FunctionSections.All.
        /// </summary>
        private FunctionSections GetFunctionSection(int value)
        {
            switch (value)
            {
                case 1: return FunctionSections.Matrix;
                case 2: return FunctionSections.Trigonometric;
                case 3: return FunctionSections.Math;
                case 4: return FunctionSections.Statistic;
                case 5: return FunctionSections.Date;
                case 6: return FunctionSections.Complex;
                case 7: return FunctionSections.Programming;
            }
            return FunctionSections.All;
        }

        /// <summary>
        /// ListBox item.
        /// </summary>
        public class ListBoxItem : IComparable
        {
            /// <summary>
            /// Function name used both for display and to build the preview and inserted text.
            /// </summary>
            public string Name;
            public string Description;
            /// <summary>
            /// Number of arguments the function takes. GetFunction uses it to count separators, and
            /// the preview uses it to build arg placeholders.
            /// </summary>
            public int ChildCount;
            /// <summary>
            /// Row in the examples table for this function's preview, or -1 to preview with
            /// generated arg1…argN placeholders instead.
            /// </summary>
            public int ExampleIndex;
            /// <summary>
            /// When true, Text shows the argument count after the name. The constructor leaves it
            /// false.
            /// </summary>
            public bool DrawChildCount;

            /// <summary>
            /// Initializes a new instance of the ListBoxItem class.
            /// </summary>
            public ListBoxItem(string name, string description, int childCount, int exampleIndex)
            {
                // DrawChildCount is not set here and keeps its default of false until assigned.
                Name = name;
                Description = description;
                ChildCount = childCount;
                ExampleIndex = exampleIndex;
            }

            #region IComparable Members

            /// <summary>
            /// Orders items by name, ignoring case through ToLower. Ties are broken by ChildCount,
            /// so "sum" with 1 argument sorts before "sum" with 2, since 1 - 2 gives a negative
            /// result. Any object that is not a ListBoxItem compares as equal, returning 0.
            /// </summary>
            int IComparable.CompareTo(object obj)
            {
                if (obj is ListBoxItem)
                {
                    int r = String.Compare(Name.ToLower(), ((ListBoxItem)obj).Name.ToLower());
                    if (r == 0)
                        return ChildCount - ((ListBoxItem)obj).ChildCount;
                    return r;
                }
                return 0;
            }

            #endregion

            /// <summary>
            /// Label.
            /// </summary>
            public string Text
            {
                get
                {
                    // For Name "log" with ChildCount 2 and DrawChildCount true this gives "log
                    // (2)"; with DrawChildCount false it gives just "log".
                    return Name + (DrawChildCount ? " (" + ChildCount + ")" : String.Empty);
                }
                set
                {
                    // The setter changes only Name, so a value that includes a " (n)" suffix would
                    // become part of the name.
                    Name = value;
                }
            }

            /// <summary>
            /// ListBox shows items through ToString when no DisplayMember is set, so this makes the
            /// list display Text.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        private void listBoxFunctions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against the event firing while the list is empty or the selection is cleared,
            // since Items[-1] would throw.
            if (listBoxFunctions.Items.Count == 0 || listBoxFunctions.SelectedIndex == -1)
                return;

            ListBoxItem item = (ListBoxItem)listBoxFunctions.Items[listBoxFunctions.SelectedIndex];
            this.textBox1.Text = item.Description;

            string str = String.Empty;
            string append = String.Empty;

            // Without an example row, the preview shows placeholders. ChildCount 2 builds "arg1",
            // separator, "arg2", separator, and TrimEnd then drops the trailing separator.
            // ChildCount 0 leaves str empty, and it becomes "#" below.
            if (item.ExampleIndex == -1)
            {
                for (int i = 0; i < item.ChildCount; i++)
                    str += "arg" + (i + 1) + GlobalParams.ArgumentsSeparator;
                str = str.TrimEnd(GlobalParams.ArgumentsSeparator);
                append = String.Empty;
            }
            else
            {
                // Both columns of the row are read together. The second column decides which
                // preview branch runs below.
                str = examples[item.ExampleIndex, 0];
                append = examples[item.ExampleIndex, 1];
            }
            
            // The old bitmap is captured before the try block so it is disposed on both the
            // success and the failure path. It is disposed only after the PictureBox no longer
            // references it.
            Image oldImage = exampleImage.BackgroundImage;
            try
            {
                // An empty or null argument string is replaced by "#", so the parser still gets a
                // call with one token between the parentheses.
                if (str == String.Empty || str == null)
                    str = "#";

                Term[] terms = Converter.ToTerms(item.Name + "(" + str + ")");
                // A fresh Store for each preview keeps one example's state from carrying over into
                // another. Only the global fraction mode is copied into it.
                Store actionContext = new Store();
                actionContext.FractionsTypeNumeric = GlobalParams.FractionsTypeNumeric;
                if (append == "=")
                {
                    // The numeric result is turned back into terms using the global decimal places
                    // and exponential threshold, but always in decimal form regardless of the
                    // global fraction setting. math.Action then draws the input together with that
                    // result.
                    math.Action(terms, Decision.NumericCalculation(terms, ref actionContext).Value.ToTerms(GlobalParams.DecimalPlaces, GlobalParams.ExponentialThreshold, FractionsType.Decimal),
                        Control.CalculateType.Numeric);
                }
                else if (append == "—")
                {
                    // The symbolic result is passed as the second argument so math.Action draws it
                    // alongside the input terms.
                    math.Action(terms, Decision.SymbolicCalculation(terms, ref actionContext), Control.CalculateType.Symbolic);
                }
                else
                {
                    // No evaluation happens here; the suffix is parsed as part of the expression.
                    // A row like { "fileName", "—a+b" } lands here because "—a+b" is not exactly
                    // "—", and it renders as name(fileName)—a+b.
                    math.Terms = Converter.ToTerms(item.Name + "(" + str + ")" + append);
                }
                exampleImage.BackgroundImage = math.DrawToBitmap();
            }
            catch
            {
                // Any failure in parsing, evaluating or drawing is swallowed and leaves the
                // preview blank instead of breaking the dialog.
                exampleImage.BackgroundImage = null;
            }
            oldImage?.Dispose();
        }

        #region WindowsFormsDesign

        /// <summary>
        /// Also wired to the function list's DoubleClick event. With no selection it sets Cancel
        /// through buttonCancel_Click, so the dialog never returns OK without an item for
        /// GetFunction to read.
        /// </summary>
        private void buttonInsert_Click(object sender, EventArgs e)
        {
            if (this.listBoxFunctions.SelectedIndex > -1)
                this.DialogResult = DialogResult.OK;
            else
                this.buttonCancel_Click(null, null);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns this
            // value to the caller.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is released here, and only on the explicit
            // dispose path. The base class then releases the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxFunctions = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonInsert = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.exampleImage = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.exampleImage)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxFunctions
            // 
            this.listBoxFunctions.FormattingEnabled = true;
            this.listBoxFunctions.Location = new System.Drawing.Point(187, 25);
            this.listBoxFunctions.Name = "listBoxFunctions";
            this.listBoxFunctions.Size = new System.Drawing.Size(169, 108);
            this.listBoxFunctions.TabIndex = 0;
            this.listBoxFunctions.SelectedIndexChanged += new System.EventHandler(this.listBoxFunctions_SelectedIndexChanged);
            this.listBoxFunctions.DoubleClick += new System.EventHandler(this.buttonInsert_Click);
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(12, 25);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(169, 108);
            this.listBox2.TabIndex = 0;
            this.listBox2.SelectedIndexChanged += new System.EventHandler(this.listBox2_SelectedIndexChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 235);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(344, 104);
            this.textBox1.TabIndex = 1;
            // 
            // buttonInsert
            // 
            this.buttonInsert.Location = new System.Drawing.Point(200, 345);
            this.buttonInsert.Name = "buttonInsert";
            this.buttonInsert.Size = new System.Drawing.Size(75, 23);
            this.buttonInsert.TabIndex = 2;
            this.buttonInsert.UseVisualStyleBackColor = true;
            this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(281, 345);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(184, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 13);
            this.label2.TabIndex = 3;
            // 
            // exampleImage
            // 
            this.exampleImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.exampleImage.Location = new System.Drawing.Point(12, 152);
            this.exampleImage.Name = "exampleImage";
            this.exampleImage.Size = new System.Drawing.Size(344, 64);
            this.exampleImage.TabIndex = 4;
            this.exampleImage.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 136);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 13);
            this.label3.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 219);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0, 13);
            this.label4.TabIndex = 3;
            // 
            // InsertFunctionDialog
            // 
            this.AcceptButton = this.buttonInsert;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(368, 380);
            this.Controls.Add(this.exampleImage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonInsert);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBoxFunctions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Functions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Functions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.exampleImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
