using System;
using TalviMex.Manager;

public sealed partial class FunctionPickerDialog
{
    /// <summary>
    /// Fills the function list with the chosen group's functions in catalog order.
    /// </summary>
    private void lbG_SelectedIndexChanged(object sender, EventArgs e)
    {
        lb.Items.Clear();
        foreach (FunctionInfo f in FunctionCatalog.InSection(IntToFunctionSection(lbG.SelectedIndex)))
            lb.Items.Add(new MainForm.ItemRecord(f.Name, f.Description, f.ParamCount, f.Row));
        if (lb.Items.Count > 0)
            lb.SelectedIndex = 0;
    }
}
