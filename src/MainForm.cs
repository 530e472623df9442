using System.Windows.Forms;

public sealed partial class MainForm : System.Windows.Forms.Form
{
    public sealed partial class ItemRecord
    {
        /// <summary>
        /// Lists show entries through ToString, so the text an entry displays comes from DisplayText.
        /// </summary>
        public override string ToString()
        {
            return DisplayText();
        }

        /// <summary>
        /// The constructor keeps all four arguments as given in FuncName, Expression, NumParam and lineId.
        /// </summary>
        public ItemRecord(string funcName, string expression, int numParam, int row)
        {
            FuncName = funcName;
            Expression = expression;
            NumParam = numParam;
            lineId = row;
        }
    }
}
