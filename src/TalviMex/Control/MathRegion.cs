// Stand-in for the program's formula renderer, which is not part of this project: it writes a
// formula and its result as one line of linear text into a bitmap.
using System.Drawing;
using System.Drawing.Text;
using TalviMex.Manager;
using TalviMex.Math;

namespace TalviMex.Control
{
    /// <summary>
    /// A formula with its result, drawn as one line of text.
    /// </summary>
    public class MathRegion
    {
        public int FontHeight = 10;
        public Color TextColor = Color.Black;
        public Color SelectedTextColor = Color.White;
        public Color BackColor = Color.White;
        public Color SelectedBackColor = Color.Blue;
        public Color WarningColor = Color.Red;
        public OptimizationType Optimization;

        private Term[] terms;
        private Term[] result;
        private string text;

        /// <summary>
        /// The formula; setting it drops an earlier result.
        /// </summary>
        public Term[] Terms
        {
            get { return terms; }
            set
            {
                terms = value;
                result = null;
                text = null;
            }
        }

        /// <summary>
        /// Lays the formula out as text before a result is given.
        /// </summary>
        public void PrePainter()
        {
            text = Converter.ToText(terms);
        }

        /// <summary>
        /// Gives the formula its result: numeric (=) under Numbers, symbolic (→) under Symbolics.
        /// </summary>
        public void UpdateResult(Term[] result)
        {
            this.result = result;
        }

        /// <summary>
        /// Sets the formula and its result in one step.
        /// </summary>
        public void Action(Term[] terms, Term[] result, CalculateType type)
        {
            Terms = terms;
            Optimization = type == CalculateType.Numeric ? OptimizationType.Numbers : OptimizationType.Symbolics;
            PrePainter();
            UpdateResult(result);
        }

        /// <summary>
        /// The line of text that is drawn.
        /// </summary>
        public string Text
        {
            get
            {
                if (text == null)
                    PrePainter();
                if (result == null)
                    return text;
                return text + (Optimization == OptimizationType.Numbers ? " = " : " → ") + Converter.ToText(result);
            }
        }

        /// <summary>
        /// Draws the formula into a bitmap just large enough for it.
        /// </summary>
        public Bitmap DrawToBitmap()
        {
            string line = Text;
            using (Font font = new Font(FontFamily.GenericSansSerif, FontHeight, GraphicsUnit.Point))
            {
                Size size;
                using (Bitmap probe = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(probe))
                    size = Size.Ceiling(g.MeasureString(line, font));
                Bitmap bitmap = new Bitmap(size.Width + 4, size.Height + 4);
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Brush brush = new SolidBrush(TextColor))
                {
                    g.Clear(BackColor);
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    g.DrawString(line, font, brush, 2, 2);
                }
                return bitmap;
            }
        }
    }
}
