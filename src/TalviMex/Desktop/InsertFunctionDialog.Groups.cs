using System;
using System.Collections.Generic;
using TalviMex.Manager;

namespace TalviMex.Desktop
{
    public partial class InsertFunctionDialog
    {
        /// <summary>
        /// Fills the function list with the chosen group's functions, sorted, counting the parameters of names listed more than once.
        /// </summary>
        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<ListBoxItem> items = new List<ListBoxItem>();
            foreach (FunctionInfo f in FunctionCatalog.InSection(GetFunctionSection(listBox2.SelectedIndex)))
                items.Add(new ListBoxItem(f.Name, f.Description, f.ParamCount, f.Row));
            items.Sort();
            foreach (ListBoxItem item in items)
                item.DrawChildCount = items.FindAll(other => other.Name == item.Name).Count > 1;
            listBoxFunctions.Items.Clear();
            listBoxFunctions.Items.AddRange(items.ToArray());
            if (items.Count > 0)
                listBoxFunctions.SelectedIndex = 0;
        }
    }
}
