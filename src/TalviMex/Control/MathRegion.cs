using System.Drawing;
using TalviMex.Manager;
using TalviMex.Math;

namespace TalviMex.Control
{
    public class MathRegion
    {
        public int FontHeight;
        public Color TextColor, SelectedTextColor, BackColor, SelectedBackColor, WarningColor;
        public OptimizationType Optimization;
        public Term[] Terms;
        public void PrePainter() { }
        public void UpdateResult(Term[] result) { }
        public void Action(Term[] terms, Term[] result, CalculateType type) { }
        public Bitmap DrawToBitmap() { return new Bitmap(1, 1); }
    }
}
