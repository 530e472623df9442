using System.Windows.Forms;

public sealed partial class MainForm : System.Windows.Forms.Form
{
    public sealed partial class ItemRecord
    {
        /// <summary>
        /// Lists show entries through ToString, so the text an entry displays comes from zk.
        /// </summary>
        public override string ToString()
        {
            return zk();
        }

        /// <summary>
        /// The constructor keeps all four arguments as given in zf, zg, zh and zi.
        /// </summary>
        public ItemRecord(string text, string detail, int first, int second)
        {
            zf = text;
            zg = detail;
            zh = first;
            zi = second;
        }
    }
}
