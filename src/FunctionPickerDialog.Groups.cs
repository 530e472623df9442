using System;

public sealed partial class FunctionPickerDialog
{
    private void lbG_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
}
