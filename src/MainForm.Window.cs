using System.Collections.Generic;

public sealed partial class MainForm
{
    public MainForm(string[] args)
    {
    }

    public sealed partial class ItemRecord
    {
        public string zf;
        public string zg;
        public int zh;
        public int zi;

        public string FuncName { get { return zf; } }
        public string Expression { get { return zg; } }
        public int NumParam { get { return zh; } }
        public int lineId { get { return zi; } }

        public string zk()
        {
            return zf;
        }
    }
}

internal class ArgumentRunner
{
    public ArgumentRunner(List<string> remaining)
    {
    }
}
