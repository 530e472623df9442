/*
 * Shows a dialog with a list of function groups and a list of functions. Choosing a function puts
 * its expression in a read-only text box and draws a preview image of it. The constructor fills a
 * table of argument lists and definition markers from resource keys, indexed by each entry's
 * lineId, and sets up a MathRegion used only to render bitmaps. lb_SelectedIndexChanged reads the
 * chosen entry and gets its arguments and definition from that table, or builds them when lineId
 * is -1. It then either evaluates the call numerically or symbolically, or appends the definition,
 * and paints the result. BuildSignature turns the current selection into call text with empty
 * argument slots.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TalviMex.Control;
using TalviMex.Manager;
using TalviMex.Math;
using FunctionEntry = MainForm.ItemRecord;

/// <summary>
/// Lets the user pick a built-in function and previews its definition.
/// </summary>
public sealed partial class FunctionPickerDialog : System.Windows.Forms.Form
{
    /// <summary>
    /// Rows are indexed by an entry's lineId: column 0 holds the argument text placed between the
    /// parentheses, and column 1 holds a definition marker or extra text appended after the call.
    /// </summary>
    string[,] catDef;
    /// <summary>
    /// Renderer that draws the preview bitmap; it is not added to the form's Controls here, only
    /// drawn with DrawToBitmap.
    /// </summary>
    MathRegion math;

    /// <summary>
    /// Checked for null in Dispose before disposing.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.ListBox lbG;
    private System.Windows.Forms.TextBox tbF;
    private System.Windows.Forms.Button btnY;
    private System.Windows.Forms.Button btnN;
    private System.Windows.Forms.ListBox lb;
    private System.Windows.Forms.Label lblGroup;
    private System.Windows.Forms.Label lblFunction;
    /// <summary>
    /// Shows the rendered preview as a centred background image that is replaced on every
    /// selection.
    /// </summary>
    private System.Windows.Forms.PictureBox ptb;
    private System.Windows.Forms.Label lblA;
    private System.Windows.Forms.Label lblD;

    /// <summary>
    /// Constructs a new function picker.
    /// </summary>
    public FunctionPickerDialog()
    {
        // Captured once and used to join the two argument groups in the composite rows 84, 85, 86
        // and 88 to 90.
        string sep = GlobalParams.ArgumentsSeparator.ToString();
        // 98 rows by 2 columns. Rows not assigned below (1, 45, 63, 73, 77) stay null in both
        // columns, and lb_SelectedIndexChanged handles the null argument text by substituting a
        // default resource.
        catDef = new string[98, 2];

        catDef[0, 0] = Args(1904695895, 1904695969); catDef[0, 1] = Res(1904693941);
        catDef[2, 0] = Res(1904695977); catDef[2, 1] = Res(1904693941);
        catDef[3, 0] = Res(1904693875); catDef[3, 1] = Res(1904693970);
        catDef[4, 0] = Res(1904693875); catDef[4, 1] = Res(1904693970);
        catDef[5, 0] = Res(1904693875); catDef[5, 1] = Res(1904693970);
        catDef[6, 0] = Res(1904693875); catDef[6, 1] = Res(1904693970);
        catDef[7, 0] = Res(1904693875); catDef[7, 1] = Res(1904693970);
        catDef[8, 0] = Res(1904693875); catDef[8, 1] = Res(1904693970);
        catDef[9, 0] = Res(1904693875); catDef[9, 1] = Res(1904693970);
        catDef[10, 0] = Res(1904693899); catDef[10, 1] = Res(1904693970);
        catDef[11, 0] = Res(1904693899); catDef[11, 1] = Res(1904693970);
        catDef[12, 0] = Res(1904693899); catDef[12, 1] = Res(1904693970);
        catDef[13, 0] = Res(1904693883); catDef[13, 1] = Res(1904693970);
        catDef[14, 0] = Res(1904695991); catDef[14, 1] = Res(1904693970);
        catDef[15, 0] = Res(1904693899); catDef[15, 1] = Res(1904693970);
        catDef[16, 0] = Res(1904693875); catDef[16, 1] = Res(1904693970);
        catDef[17, 0] = Res(1904693602); catDef[17, 1] = Res(1904693941);
        catDef[18, 0] = Res(1904693875); catDef[18, 1] = Res(1904693941);
        catDef[19, 0] = Res(1904693899); catDef[19, 1] = Res(1904693970);
        catDef[20, 0] = Res(1904693899); catDef[20, 1] = Res(1904693970);
        catDef[21, 0] = Res(1904693899); catDef[21, 1] = Res(1904693970);
        catDef[22, 0] = Res(1904693875); catDef[22, 1] = Res(1904693970);
        catDef[23, 0] = Res(1904693875); catDef[23, 1] = Res(1904693970);
        catDef[24, 0] = Res(1904693875); catDef[24, 1] = Res(1904693970);
        catDef[25, 0] = Res(1904698292); catDef[25, 1] = Res(1904693970);
        catDef[26, 0] = Args(1904698284, 1904693883); catDef[26, 1] = Res(1904693970);
        catDef[27, 0] = Args(1904698339, 1904698292); catDef[27, 1] = Res(1904693970);
        catDef[28, 0] = Res(1904698257); catDef[28, 1] = Res(1904693970);
        catDef[29, 0] = Args(1904698284, 1904693827); catDef[29, 1] = Res(1904693970);
        // MatArgs rows put Functions.Mat directly before the joined list, with no separator after
        // the prefix.
        catDef[30, 0] = MatArgs(1904695998, 1904693883, 1904693827, 1904693875, 1904693883, 1904695945);
        catDef[30, 1] = Res(1904693970);
        catDef[31, 0] = Res(1904695952); catDef[31, 1] = Res(1904693970);
        catDef[32, 0] = MatArgs(1904695998, 1904693587, 1904695963, 1904693875, 1904693827, 1904693587,
            1904693587, 1904693883, 1904693875, 1904693827, 1904696034);
        catDef[32, 1] = Res(1904693970);
        catDef[33, 0] = MatArgs(1904696045, 1904693883, 1904693883, 1904693827, 1904693883, 1904693883,
            1904693827, 1904693883, 1904693883, 1904693827, 1904696034);
        catDef[33, 1] = Res(1904693970);
        catDef[34, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693883, 1904695945);
        catDef[34, 1] = Res(1904693970);
        catDef[35, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693883, 1904695945);
        catDef[35, 1] = Res(1904693970);
        catDef[36, 0] = Res(1904696063); catDef[36, 1] = Res(1904693970);
        catDef[37, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904698276, 1904698284, 1904693661, 1904693827, 1904696034, 1904693883, 1904693883);
        catDef[37, 1] = Res(1904693970);
        catDef[38, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904698276, 1904698284, 1904693661, 1904693827, 1904696034, 1904693875, 1904693883);
        catDef[38, 1] = Res(1904693970);
        catDef[39, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904698276, 1904698284, 1904693661, 1904693827, 1904696034, 1904693875, 1904693883);
        catDef[39, 1] = Res(1904693970);
        catDef[40, 0] = Args(1904693875, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904693827);
        // An empty definition, as in rows 40, 72, 74 and 75, matches no marker, so the preview for
        // these rows is just the bare call.
        catDef[40, 1] = string.Empty;
        catDef[41, 0] = Args(1904696011, 1904696021, 1904693883, 1904693875); catDef[41, 1] = Res(1904693970);
        catDef[42, 0] = Res(1904693875); catDef[42, 1] = Res(1904693970);
        catDef[43, 0] = Res(1904693602); catDef[43, 1] = Res(1904693970);
        catDef[44, 0] = Args(1904695969, 1904695969, 1904693875, 1904693883); catDef[44, 1] = Res(1904693970);
        catDef[46, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904696034, 1904693875);
        catDef[46, 1] = Res(1904693970);
        catDef[47, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904696034, 1904693883);
        catDef[47, 1] = Res(1904693970);
        catDef[48, 0] = MatArgs(1904696052, 1904693883, 1904693883, 1904696030, 1904693883);
        catDef[48, 1] = Res(1904693970);
        catDef[49, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904696034, 1904693883, 1904693883);
        catDef[49, 1] = Res(1904693970);
        catDef[50, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904696034);
        catDef[50, 1] = Res(1904693970);
        catDef[51, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904696034);
        catDef[51, 1] = Res(1904693970);
        catDef[52, 0] = Args(1904693827, 1904693721); catDef[52, 1] = Res(1904693970);
        // The decimal symbol is inserted from the current setting at construction, so this row's
        // text follows the user's number format rather than a fixed character.
        catDef[53, 0] = Args(1904693793, 1904693899) + GlobalParams.DecimalSymbol + Res(1904696105);
        catDef[53, 1] = Res(1904693970);
        catDef[54, 0] = Args(1904696114, 1904696067, 1904693899, 1904696075); catDef[54, 1] = Res(1904693970);
        catDef[55, 0] = Args(1904696067, 1904696067, 1904693875, 1904693793); catDef[55, 1] = Res(1904693970);
        catDef[56, 0] = Res(1904696082); catDef[56, 1] = Res(1904693970);
        catDef[57, 0] = Res(1904696082); catDef[57, 1] = Res(1904693970);
        catDef[58, 0] = MatArgs(1904696094, 1904695991, 1904693793, 1904693827, 1904696030);
        catDef[58, 1] = Res(1904693970);
        catDef[59, 0] = Res(1904693899); catDef[59, 1] = Res(1904693970);
        catDef[60, 0] = MatArgs(1904696169, 1904693883, 1904696179, 1904693721, 1904693883, 1904695945);
        catDef[60, 1] = Res(1904693970);
        catDef[61, 0] = MatArgs(1904696169, 1904693883, 1904696179, 1904693721, 1904693883, 1904695945);
        catDef[61, 1] = Res(1904693970);
        catDef[62, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904698276, 1904698284, 1904693661, 1904693827, 1904696034, 1904693883, 1904693827,
            1904693875, 1904693827);
        catDef[62, 1] = Res(1904693970);
        catDef[64, 0] = Res(1904696186); catDef[64, 1] = Res(1904693970);
        catDef[65, 0] = Args(1904696186, 1904693883); catDef[65, 1] = Res(1904693970);
        catDef[66, 0] = Args(1904698284, 1904693883); catDef[66, 1] = Res(1904693970);
        catDef[67, 0] = Res(1904693883); catDef[67, 1] = Res(1904693970);
        catDef[68, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693793, 1904693801,
            1904693883, 1904696034);
        catDef[68, 1] = Res(1904693970);
        catDef[69, 0] = Args(1904696130, 1904693875, 1904693899); catDef[69, 1] = Res(1904693970);
        catDef[70, 0] = Res(1904698292); catDef[70, 1] = Res(1904693970);
        catDef[71, 0] = Args(1904696145, 1904695969); catDef[71, 1] = Res(1904693970);
        catDef[72, 0] = Args(1904696159, 1904696233, 1904696244, 1904696192); catDef[72, 1] = string.Empty;
        catDef[74, 0] = Args(1904696204, 1904696214); catDef[74, 1] = string.Empty;
        catDef[75, 0] = Args(1904696290, 1904696300, 1904693883, 1904693875); catDef[75, 1] = string.Empty;
        catDef[76, 0] = Args(1904693883, 1904693721); catDef[76, 1] = Res(1904693970);
        catDef[78, 0] = Args(1904696310, 1904696256); catDef[78, 1] = Res(1904696273);
        catDef[79, 0] = Res(1904696256); catDef[79, 1] = Res(1904696280);
        catDef[80, 0] = Res(1904696256); catDef[80, 1] = Res(1904696273);
        catDef[81, 0] = Args(1904693827, 1904693793); catDef[81, 1] = Res(1904693970);
        catDef[82, 0] = Res(1904698292); catDef[82, 1] = Res(1904693970);
        catDef[83, 0] = Res(1904690213); catDef[83, 1] = Res(1904693941);
        // Two separately built lists are joined with sep into one argument text, so the preview
        // shows both parts inside a single call.
        catDef[84, 0] = MatArgs(1904695998, 1904693875, 1904690225, 1904693875, 1904696034)
            + sep + MatArgs(1904696094, 1904695991, 1904693793, 1904696179, 1904693899, 1904693875,
            1904693883, 1904696034);
        catDef[84, 1] = Res(1904693970);
        // Functions.Sqrt is followed directly by an Args list, so the square root name and its
        // arguments form one piece of the argument text.
        catDef[85, 0] = MatArgs(1904696094, 1904695991)
            + sep + Functions.Sqrt + Args(1904690232, 1904693827, 1904696030);
        catDef[85, 1] = Res(1904693941);
        catDef[86, 0] = MatArgs(1904695998, 1904693875, 1904690225, 1904693827, 1904696030)
            + sep + MatArgs(1904696094, 1904695991, 1904693793, 1904696179, 1904693899, 1904693875,
            1904693827, 1904695945);
        catDef[86, 1] = Res(1904693970);
        catDef[87, 0] = Res(1904696186); catDef[87, 1] = Res(1904693941);
        catDef[88, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693827, 1904696030)
            + sep + MatArgs(1904690178, 1904693827, 1904693721, 1904693827, 1904696030, 1904693875)
            + GlobalParams.DecimalSymbol + Res(1904693793);
        catDef[88, 1] = Res(1904693970);
        catDef[89, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693827, 1904696030)
            + sep + MatArgs(1904690178, 1904693827, 1904693721, 1904693827, 1904696030, 1904693875)
            + GlobalParams.DecimalSymbol + Res(1904693793);
        catDef[89, 1] = Res(1904693970);
        catDef[90, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693827, 1904696030)
            + sep + MatArgs(1904690178, 1904693827, 1904693721, 1904693827, 1904696030, 1904693875)
            + GlobalParams.DecimalSymbol + Res(1904693793);
        catDef[90, 1] = Res(1904693970);
        catDef[91, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693883, 1904695945);
        catDef[91, 1] = Res(1904693970);
        catDef[92, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693883, 1904695945);
        catDef[92, 1] = Res(1904693970);
        catDef[93, 0] = MatArgs(1904696052, 1904693883, 1904693827, 1904693721, 1904693883, 1904695945);
        catDef[93, 1] = Res(1904693970);
        catDef[94, 0] = MatArgs(1904690189, 1904695952, 1904693883, 1904693827, 1904696030);
        catDef[94, 1] = Res(1904693970);
        catDef[95, 0] = MatArgs(1904695998, 1904693899, 1904695963, 1904693875, 1904693827, 1904693899,
            1904693899, 1904693883, 1904693875, 1904693827, 1904696034, 1904693875);
        catDef[95, 1] = Res(1904693970);
        catDef[96, 0] = MatArgs(1904695998, 1904693899, 1904695963, 1904693875, 1904693827, 1904693899,
            1904693899, 1904693883, 1904693875, 1904693827, 1904696034, 1904693875);
        catDef[96, 1] = Res(1904693970);
        catDef[97, 0] = MatArgs(1904690189, 1904695952, 1904693883, 1904693827, 1904696030);
        catDef[97, 1] = Res(1904693970);

        // The colours follow the system theme so the bitmap matches the form. FontHeight 10 sets
        // the rendered text size.
        math = new TalviMex.Control.MathRegion();
        math.FontHeight = 10;
        math.TextColor = SystemColors.WindowText;
        math.SelectedTextColor = SystemColors.HighlightText;
        math.BackColor = SystemColors.Window;
        math.SelectedBackColor = SystemColors.Highlight;
        math.WarningColor = Color.Red;

        InitializeComponent();

        ptb.BackColor = Color.White;
        ptb.BorderStyle = BorderStyle.FixedSingle;

        //populate the groups
        lbG.Items.Clear();
        // Adds eight group captions in a fixed order. IntToFunctionSection maps positions 1 to 7
        // to sections, and position 0 or any other value falls to All.
        lbG.Items.Add(GlobalParams.StringsGUI[91]);
        lbG.Items.Add(GlobalParams.StringsGUI[92]);
        lbG.Items.Add(GlobalParams.StringsGUI[93]);
        lbG.Items.Add(GlobalParams.StringsGUI[94]);
        lbG.Items.Add(GlobalParams.StringsGUI[95]);
        lbG.Items.Add(GlobalParams.StringsGUI[146]);
        lbG.Items.Add(GlobalParams.StringsGUI[245]);
        lbG.Items.Add(GlobalParams.StringsGUI[246]);
        // Assigning the group index raises lbG's SelectedIndexChanged, wired in
        // InitializeComponent. The following lb.SelectedIndex = 0 requires lb to hold at least one
        // item by then, otherwise it throws, and it raises lb_SelectedIndexChanged to draw the
        // first preview.
        lbG.SelectedIndex = 0;
        lb.SelectedIndex = 0;
    }

    /// <summary>
    /// Thin wrapper so table entries can be written as integer keys resolved by ResourceKeyLookup.
    /// </summary>
    private static string Res(int key)
    {
        return ResourceKeyLookup.GetString(key);
    }

    /// <summary>
    /// Resolves each key in order and joins the results with the current argument separator. For
    /// example, Args(a, b, c) gives "A" sep "B" sep "C", a single key gives no separator, and no
    /// keys give an empty string.
    /// </summary>
    private static string Args(params int[] keys)
    {
        string[] parts = new string[keys.Length];
        for (int i = 0; i < keys.Length; i++)
            parts[i] = Res(keys[i]);
        return string.Join(GlobalParams.ArgumentsSeparator.ToString(), parts);
    }

    /// <summary>
    /// Same as Args but prefixed with Functions.Mat. For example, MatArgs(a, b) gives Mat + "A" +
    /// sep + "B".
    /// </summary>
    private static string MatArgs(params int[] keys)
    {
        return Functions.Mat + Args(keys);
    }

    /// <summary>
    /// Requires a selection, because with SelectedIndex -1 the list indexer throws. The result is
    /// the function name, the opening text from the resource, and NumParam minus one separators.
    /// For example, NumParam 3 gives name( followed by two separators, while NumParam 0 or 1 adds
    /// none.
    /// </summary>
    public string BuildSignature()
    {
        FunctionEntry entry = (FunctionEntry)(lb.Items[lb.SelectedIndex]);

        string str = string.Concat(entry.FuncName, Res(1904693699));
        for (int i = 1; i < entry.NumParam; i++)
            str += GlobalParams.ArgumentsSeparator;
        return str;
    }


    private void FunctionPickerDialog_Load(object sender, EventArgs e)
    {
        // Captions are set on Load rather than in the constructor, so they read
        // GlobalParams.StringsGUI as it is when the dialog is shown.
        ReloadCaptions();
    }

    private void ReloadCaptions()
    {
        btnY.Text = GlobalParams.StringsGUI[89];
        btnN.Text = GlobalParams.StringsGUI[90];
        lblGroup.Text = GlobalParams.StringsGUI[97];
        lblFunction.Text = GlobalParams.StringsGUI[96];
        lblA.Text = GlobalParams.StringsGUI[190];
        lblD.Text = GlobalParams.StringsGUI[189];

        // The title is two GUI strings joined by a resource piece.
        Text = GlobalParams.StringsGUI[74]
                + Res(1904702636)
                + GlobalParams.StringsGUI[88];
    }

    /// <summary>
    /// Maps a group list position to a section. For example, 3 gives Hyperbolic, and 0, 8 or -1 all
    /// give All.
    /// </summary>
    private FunctionSections IntToFunctionSection(int i)
    {
        switch (i)
        {
            case 1: return FunctionSections.Base;
            case 2: return FunctionSections.Trigonometric;
            case 3: return FunctionSections.Hyperbolic;
            case 4: return FunctionSections.Extended;
            case 5: return FunctionSections.Other;
            case 6: return FunctionSections.EpsToManyFormulas;
            case 7: return FunctionSections.EpsSpecialArgument;
            default: return FunctionSections.All;
        }
    }


    private void lb_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Clearing or repopulating lb can raise this event with no items or no selection, and
        // indexing would then throw.
        if (lb.Items.Count == 0 || lb.SelectedIndex == -1)
            return;

        FunctionEntry entry = (FunctionEntry)(lb.Items[lb.SelectedIndex]);
        //expression
        tbF.Text = entry.Expression;

        string arguments = string.Empty;
        string definition = string.Empty;

        int i;
        // A lineId of -1 means the entry has no table row, so numbered argument names are built
        // from its parameter count and no definition is used.
        if (entry.lineId == -1)
        {
            for (i = 0; i < entry.NumParam; i++)
            {
                // Each name is a prefix plus a 1-based index followed by a separator. For NumParam
                // 2 this gives P1 sep P2 sep before the trim.
                arguments = arguments + Res(1904690196) + (i + 1) + GlobalParams.ArgumentsSeparator;
            }
            // Removes the trailing separator left by the loop. With NumParam 0 the text stays
            // empty and is replaced before parsing.
            arguments = arguments.TrimEnd(GlobalParams.ArgumentsSeparator);

            definition = string.Empty;
        }
        else
        {
            // lineId must lie within 0..97 to index the table.
            arguments = catDef[entry.lineId, 0];
            definition = catDef[entry.lineId, 1];
        }

        // The old image is kept and disposed only after a replacement or null has been assigned,
        // so the picture box never holds a disposed bitmap.
        Image oldImage = ptb.BackgroundImage;
        try
        {
            // Covers both a lineId -1 entry with no parameters and a table row left null.
            if (arguments == "" || arguments == null)
                arguments = Res(1904690206);
            // The parsed call is name, opening text, arguments and closing text. The same string
            // is rebuilt in the else branch with the definition appended.
            Term[] terms = Converter.ToTerms(entry.FuncName + Res(1904693699) + arguments + Res(1904702646));

            // A fresh store is made for each selection, so no computed state carries over between
            // previews.
            Store store = new Store();
            store.FractionsTypeNumeric = GlobalParams.FractionsTypeNumeric;

            // Column 1 acts as a marker: one resource value selects numeric evaluation and another
            // selects symbolic evaluation. Any other text is drawn as written.
            if (definition == Res(1904693970))
            {
                math.Optimization = OptimizationType.Numbers;
                math.Terms = terms;
                math.PrePainter();
                // The numeric result is turned back into terms using the global decimal places and
                // exponential threshold, so the preview follows the user's display settings.
                math.UpdateResult(Decision.NumericCalculation(terms, ref store).Value.ToTerms(GlobalParams.DecimalPlaces, GlobalParams.ExponentialThreshold));
            }
            else if (definition == Res(1904693941))
            {
                math.Optimization = OptimizationType.Symbolics;
                math.Terms = terms;
                math.PrePainter();
                math.UpdateResult(Decision.SymbolicCalculation(terms, ref store));
            }
            else
            {
                // Here nothing is evaluated; the definition text is appended after the closing
                // parenthesis and the whole string is parsed and drawn as one expression.
                math.Terms = Converter.ToTerms(entry.FuncName + Res(1904693699) + arguments + Res(1904702646) + definition);
            }
            ptb.BackgroundImage = math.DrawToBitmap();
        }
        catch
        {
            // Any failure in parsing, evaluating or drawing leaves the preview blank instead of
            // showing an error.
            ptb.BackgroundImage = null;
        }
        oldImage?.Dispose();
    }

    /// <summary>
    /// Shared by double-clicking the function list and by the OK button. Setting DialogResult
    /// closes a modal form, returning OK only when a function is selected and Cancel otherwise.
    /// </summary>
    private void FunctionPickerDialog_DoubleClick(object sender, EventArgs e)
    {
        if (lb.SelectedIndex > -1)
        {
            this.DialogResult = DialogResult.OK;
            return;
        }
        btnN_Click(null, null);
    }

    private void btnN_Click(object sender, EventArgs e)
    {
        // btnN also has DialogResult Cancel in its designer settings, so either path closes the
        // dialog with Cancel.
        this.DialogResult = DialogResult.Cancel;
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes container-owned components only on an explicit dispose, and skips them when the
        // container is null.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    
    /// <summary>
    /// Creates and places the controls and wires their events. lb and lbG are both at tab index 0,
    /// Enter triggers btnY and Escape triggers btnN through AcceptButton and CancelButton.
    /// BeginInit and EndInit bracket the picture box setup, and layout is suspended until all
    /// controls are added.
    /// </summary>
    private void InitializeComponent()
    {
        this.lb = new System.Windows.Forms.ListBox();
        this.lbG = new System.Windows.Forms.ListBox();
        this.tbF = new System.Windows.Forms.TextBox();
        this.btnY = new System.Windows.Forms.Button();
        this.btnN = new System.Windows.Forms.Button();
        this.lblGroup = new System.Windows.Forms.Label();
        this.lblFunction = new System.Windows.Forms.Label();
        this.ptb = new System.Windows.Forms.PictureBox();
        this.lblA = new System.Windows.Forms.Label();
        this.lblD = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.ptb)).BeginInit();
        this.SuspendLayout();
        // 
        // lb
        // 
        this.lb.FormattingEnabled = true;
        this.lb.Location = new System.Drawing.Point(187, 25);
        this.lb.Name = "lb";
        this.lb.Size = new System.Drawing.Size(169, 108);
        this.lb.TabIndex = 0;
        this.lb.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChanged);
        this.lb.DoubleClick += new System.EventHandler(this.FunctionPickerDialog_DoubleClick);
        // 
        // lbG
        // 
        this.lbG.FormattingEnabled = true;
        this.lbG.Location = new System.Drawing.Point(12, 25);
        this.lbG.Name = "lbG";
        this.lbG.Size = new System.Drawing.Size(169, 108);
        this.lbG.TabIndex = 0;
        this.lbG.SelectedIndexChanged += new System.EventHandler(this.lbG_SelectedIndexChanged);
        // 
        // tbF
        // 
        this.tbF.Location = new System.Drawing.Point(12, 235);
        this.tbF.Multiline = true;
        this.tbF.Name = "tbF";
        this.tbF.ReadOnly = true;
        this.tbF.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.tbF.Size = new System.Drawing.Size(344, 104);
        this.tbF.TabIndex = 1;
        // 
        // btnY
        // 
        this.btnY.Location = new System.Drawing.Point(200, 345);
        this.btnY.Name = "btnY";
        this.btnY.Size = new System.Drawing.Size(75, 23);
        this.btnY.TabIndex = 2;
        this.btnY.UseVisualStyleBackColor = true;
        this.btnY.Click += new System.EventHandler(this.FunctionPickerDialog_DoubleClick);
        // 
        // btnN
        // 
        this.btnN.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnN.Location = new System.Drawing.Point(281, 345);
        this.btnN.Name = "btnN";
        this.btnN.Size = new System.Drawing.Size(75, 23);
        this.btnN.TabIndex = 2;
        this.btnN.UseVisualStyleBackColor = true;
        this.btnN.Click += new System.EventHandler(this.btnN_Click);
        // 
        // lblGroup
        // 
        this.lblGroup.AutoSize = true;
        this.lblGroup.Location = new System.Drawing.Point(12, 9);
        this.lblGroup.Name = "lblGroup";
        this.lblGroup.Size = new System.Drawing.Size(0, 13);
        this.lblGroup.TabIndex = 3;
        // 
        // lblFunction
        // 
        this.lblFunction.AutoSize = true;
        this.lblFunction.Location = new System.Drawing.Point(184, 9);
        this.lblFunction.Name = "lblFunction";
        this.lblFunction.Size = new System.Drawing.Size(0, 13);
        this.lblFunction.TabIndex = 3;
        // 
        // ptb
        // 
        this.ptb.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.ptb.Location = new System.Drawing.Point(12, 152);
        this.ptb.Name = "ptb";
        this.ptb.Size = new System.Drawing.Size(344, 64);
        this.ptb.TabIndex = 4;
        this.ptb.TabStop = false;
        // 
        // lblA
        // 
        this.lblA.AutoSize = true;
        this.lblA.Location = new System.Drawing.Point(12, 136);
        this.lblA.Name = "lblA";
        this.lblA.Size = new System.Drawing.Size(0, 13);
        this.lblA.TabIndex = 3;
        // 
        // lblD
        // 
        this.lblD.AutoSize = true;
        this.lblD.Location = new System.Drawing.Point(12, 219);
        this.lblD.Name = "lblD";
        this.lblD.Size = new System.Drawing.Size(0, 13);
        this.lblD.TabIndex = 3;
        // 
        // FunctionPickerDialog
        // 
        this.AcceptButton = this.btnY;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnN;
        this.ClientSize = new System.Drawing.Size(368, 380);
        this.Controls.Add(this.ptb);
        this.Controls.Add(this.lblFunction);
        this.Controls.Add(this.lblD);
        this.Controls.Add(this.lblA);
        this.Controls.Add(this.lblGroup);
        this.Controls.Add(this.btnN);
        this.Controls.Add(this.btnY);
        this.Controls.Add(this.tbF);
        this.Controls.Add(this.lbG);
        this.Controls.Add(this.lb);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormFunctionsCatalog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Load += new System.EventHandler(this.FunctionPickerDialog_Load);
        ((System.ComponentModel.ISupportInitialize)(this.ptb)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
