using System;

namespace TalviMex.Desktop
{
    public partial class InsertFunctionDialog
    {
        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
