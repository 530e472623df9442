using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TalviMex.Desktop;
using TalviMex.Manager;

/// <summary>
/// The main window: a worksheet of expressions and the commands that open the program's dialogs.
/// </summary>
public sealed partial class MainForm
{
    private TextBox worksheet;
    private ToolStrip toolStrip;

    /// <summary>
    /// Opens the window with each file named in args read into the worksheet.
    /// </summary>
    public MainForm(string[] args)
    {
        Text = GlobalParams.StringsGUI[74];
        ClientSize = new Size(640, 480);
        worksheet = new TextBox();
        worksheet.Multiline = true;
        worksheet.AcceptsReturn = true;
        worksheet.AcceptsTab = true;
        worksheet.ScrollBars = ScrollBars.Both;
        worksheet.WordWrap = false;
        worksheet.Dock = DockStyle.Fill;
        worksheet.Font = new Font(FontFamily.GenericMonospace, 11F);
        toolStrip = new ToolStrip();
        toolStrip.Items.Add(GlobalParams.StringsGUI[88], ImageResources.GetImage01(), InsertFunction_Click);
        toolStrip.Items.Add(GlobalParams.StringsGUI[188], ImageResources.GetImage02(), InsertOperator_Click);
        toolStrip.Items.Add(GlobalParams.StringsGUI[518], ImageResources.GetImage03(), Snippets_Click);
        Controls.Add(worksheet);
        Controls.Add(toolStrip);
        foreach (string file in args)
        {
            if (File.Exists(file))
                InsertLines(DataFiles.Load(file).Lines);
        }
    }

    private void InsertFunction_Click(object sender, EventArgs e)
    {
        using (InsertFunctionDialog dialog = new InsertFunctionDialog())
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
                worksheet.SelectedText = dialog.GetFunction + ")";
        }
    }

    private void InsertOperator_Click(object sender, EventArgs e)
    {
        using (InsertOperators dialog = new InsertOperators())
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
                worksheet.SelectedText = dialog.GetOperator;
        }
    }

    private void Snippets_Click(object sender, EventArgs e)
    {
        using (SnippetsManager dialog = new SnippetsManager())
        {
            if (dialog.ShowDialog(this) != DialogResult.OK || dialog.FileToOpen == null)
                return;
            List<string> lines = new List<string>(DataFiles.Load(dialog.FileToOpen).Lines);
            if (dialog.InsertInsideArea)
            {
                // An area is written as its title in brackets, its lines, and the closing title.
                lines.Insert(0, "[" + dialog.AreaLabel + "]");
                lines.Add("[/" + dialog.AreaLabel + "]");
            }
            InsertLines(lines);
        }
    }

    /// <summary>
    /// Puts lines into the worksheet at the caret, each on a line of its own.
    /// </summary>
    private void InsertLines(List<string> lines)
    {
        string text = string.Join(Environment.NewLine, lines.ToArray()) + Environment.NewLine;
        if (worksheet.SelectionStart > 0 && !worksheet.Text.Substring(0, worksheet.SelectionStart).EndsWith("\n"))
            text = Environment.NewLine + text;
        worksheet.SelectedText = text;
    }

    public sealed partial class ItemRecord
    {
        public string FuncName;
        public string Expression;
        public int NumParam;
        public int lineId;

        /// <summary>
        /// The text a list shows for the entry: its name.
        /// </summary>
        public string DisplayText()
        {
            return FuncName;
        }
    }
}
