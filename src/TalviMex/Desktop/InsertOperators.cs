/*
 * A modal dialog where the user picks one math operator from a list and gets its symbol back.
 * InitializeComponent builds the controls and wires the events. On Load, LangSel fills the
 * captions and the list, then selecting index 0 fires listBoxOperators_SelectedIndexChanged, which
 * shows the description and draws a MathRegion preview bitmap. The Insert button, Enter or a
 * double-click sets DialogResult.OK only when an item is selected; the caller then reads
 * GetOperator.
 */
using System;
using System.Windows.Forms;
using TalviMex.Manager;
using TalviMex.Control;
using System.Drawing;

namespace TalviMex.Desktop {
	public class InsertOperators : Form {
		private System.ComponentModel.IContainer components;
		private Button buttonInsert;
		private Button buttonCancel;
		private TextBox textBox1;
		private ListBox listBoxOperators;
		private Label label1;
		/// <summary>
		/// Holds the rendered preview as its BackgroundImage, centered, which is replaced on every
		/// selection change.
		/// </summary>
		private PictureBox exampleImage;
		private Label label2;
		private Label label3;

		public InsertOperators() {
			InitializeComponent();
		}
		private void InsertOperators_Load(object sender, EventArgs e) {
			// LangSel must run before the selection is set, because the SelectedIndex assignment
			// below needs items to exist and immediately triggers the preview handler.
			LangSel();
			listBoxOperators.SelectedIndex = 0;
			exampleImage.BackColor = Color.White;
			exampleImage.BorderStyle = BorderStyle.FixedSingle;
		}

		private void LangSel() {
			// All captions come from the GlobalParams string tables by fixed index, so they follow
			// whatever language those tables hold.
			this.Text = GlobalParams.StringsGUI[74] + " - " + GlobalParams.StringsGUI[188];
			label1.Text = GlobalParams.StringsGUI[188];
			label2.Text = GlobalParams.StringsGUI[190];
			label3.Text = GlobalParams.StringsGUI[189];
			buttonInsert.Text = GlobalParams.StringsGUI[89];
			buttonCancel.Text = GlobalParams.StringsGUI[90];

			// list of operators
			this.listBoxOperators.Items.Clear();

			// equal
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[53], "≡", GlobalParams.StringsToolTip[129], OperatorType.Binary));
			// not equal
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[58], "≠", GlobalParams.StringsToolTip[130], OperatorType.Binary));
			// "or" bitwise operator
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[61], "|", GlobalParams.StringsToolTip[131], OperatorType.Binary));
			// "xor" bitwise operator
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[62], "¤", GlobalParams.StringsToolTip[132], OperatorType.Binary));
			// "and" bitwise operator
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[60], "&", GlobalParams.StringsToolTip[133], OperatorType.Binary));
			// less than
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[54], "<", GlobalParams.StringsToolTip[134], OperatorType.Binary));
			// greater than
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[55], ">", GlobalParams.StringsToolTip[135], OperatorType.Binary));
			// less or equal than
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[56], "≤", GlobalParams.StringsToolTip[136], OperatorType.Binary));
			// greater or equal than
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[57], "≥", GlobalParams.StringsToolTip[137], OperatorType.Binary));
			// complement
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[59], "~", GlobalParams.StringsToolTip[138], OperatorType.Unary));
			// evaluate expression
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[37], "=", GlobalParams.StringsToolTip[139], OperatorType.Binary));
			// symbolic evaluation
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[40], "—", GlobalParams.StringsToolTip[140], OperatorType.Binary));
			// assign
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[36], "←", GlobalParams.StringsToolTip[141], OperatorType.Binary));
			// addition
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[31], "+", GlobalParams.StringsToolTip[142], OperatorType.Both));
			// subtract
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[32], "-", GlobalParams.StringsToolTip[143], OperatorType.Both));
			// multiply
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[33], "*", GlobalParams.StringsToolTip[144], OperatorType.Binary));
			// divide
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[35], "/", GlobalParams.StringsToolTip[145], OperatorType.Binary));
			// power
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[44], "^", GlobalParams.StringsToolTip[146], OperatorType.Binary));
			// modulo
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[30], "%", GlobalParams.StringsToolTip[147], OperatorType.Both));
			// plus/minus
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[29], "±", GlobalParams.StringsToolTip[148], OperatorType.Both));
			// element in dictionary
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[34], "†", GlobalParams.StringsToolTip[149], OperatorType.Binary));
			// factorial
			listBoxOperators.Items.Add(new OperatorClass(GlobalParams.StringsToolTip[52], "!", GlobalParams.StringsToolTip[150], OperatorType.Unary));
		}

		/// <summary>
		/// Returns the operator string
		/// </summary>
		public string GetOperator {
			get {
				// The getter casts the selected list entry and returns only its symbol; callers
				// read it after the dialog returns OK, which buttonInsert_Click grants only with a
				// selection.
				return ((OperatorClass)listBoxOperators.SelectedItem).Symbol;
			}
		}

		// list of operators
		private class OperatorClass {
			/// <summary>
			/// The title is what the list shows, through ToString, while the symbol is what gets
			/// inserted.
			/// </summary>
			private string title;
			private string symbol;
			private string descrption;
			private OperatorType type;
			/// <summary>
			/// Create new Operator class item
			/// </summary>
			/// <param name="title">Name of the operator</param>
			/// <param name="symbol">Operator symbol</param>
			/// <param name="descrption">Detail description of the operator</param>
			/// <param name="type">Type of operator, unary and binary or both</param>
			public OperatorClass(string title, string symbol, string descrption, OperatorType type) {
				this.title = title;
				this.symbol = symbol;
				this.descrption = descrption;
				this.type = type;
			}
			public string Title {
				get { return this.title; }
				set { this.title = value; }
			}
			public string Symbol {
				get { return this.symbol; }
				set { this.symbol = value; }
			}
			public string Descrption {
				get { return this.descrption; }
				set { this.descrption = value; }
			}
			public OperatorType Type {
				get { return this.type; }
				set { this.type = value; }
			}
			/// <summary>
			/// ListBox displays each object item by its ToString, so this override makes the
			/// localized title the visible text.
			/// </summary>
			public override string ToString() {
				return this.title;
			}
		}

		/// <summary>
		/// Both marks operators that take one or two operands, such as +, -, % and ±; the preview
		/// still draws them in binary form.
		/// </summary>
		private enum OperatorType : byte {
			Both,
			Unary,
			Binary
		}

		/// <summary>
		/// Show example preview and operator description 
		/// in the text box, if some item selected in the ListBox control
		/// </summary>
		private void listBoxOperators_SelectedIndexChanged(object sender, EventArgs e) {
			// The item carries the description, the symbol and the arity that drive both the text
			// and the preview.
			OperatorClass item = (OperatorClass)listBoxOperators.SelectedItem;
			string displayText = item.Descrption + Environment.NewLine;
			// preview math region
			MathRegion mRegion = new MathRegion();
			// The colors are taken from system colors so the preview matches the window theme,
			// with red reserved for warnings.
			mRegion.FontHeight = 10;
			mRegion.TextColor = SystemColors.WindowText;
			mRegion.SelectedTextColor = SystemColors.HighlightText;
			mRegion.BackColor = SystemColors.Window;
			mRegion.SelectedBackColor = SystemColors.Highlight;
			mRegion.WarningColor = Color.Red;
			// terms to display
			switch (item.Type) {
				// Terms are listed operands first, then the operator, whose number matches the
				// operands before it: one variable with 1, two variables with 2.
				case OperatorType.Unary:
					displayText += GlobalParams.StringsToolTip[126];
					mRegion.Terms = new Term[] { new Term("x",    TermType.Variable, 0),
												 new Term(item.Symbol,TermType.Operator,1)};
					break;
				case OperatorType.Binary:
					displayText += GlobalParams.StringsToolTip[127];
					mRegion.Terms = new Term[] { new Term("x",    TermType.Variable, 0),
												 new Term("y",    TermType.Variable, 0),
												 new Term(item.Symbol,TermType.Operator,2)};
					break;
				// Same terms as Binary, so the picture shows x and y; only the appended hint text
				// differs.
				case OperatorType.Both:
					displayText += GlobalParams.StringsToolTip[128];
					mRegion.Terms = new Term[] { new Term("x",    TermType.Variable, 0),
												 new Term("y",    TermType.Variable, 0),
												 new Term(item.Symbol,TermType.Operator,2)};
					break;
			}
			textBox1.Text = displayText;
			// The old bitmap is kept until the new one is assigned and then disposed; it is null
			// on the first selection, hence the null-conditional call.
			Image oldImage = exampleImage.BackgroundImage;
			exampleImage.BackgroundImage = mRegion.DrawToBitmap();
			oldImage?.Dispose();
		}

		// buttons

		private void buttonInsert_Click(object sender, EventArgs e) {
			// Also wired to the list's DoubleClick and used as AcceptButton, so Enter and
			// double-click follow this same path; with no selection the dialog closes as cancelled
			// instead.
			if (listBoxOperators.SelectedIndex > -1)
				DialogResult = DialogResult.OK;
			else
				buttonCancel_Click(null, null);
		}
		/// <summary>
		/// Ignores its arguments, which is why buttonInsert_Click passes nulls; setting
		/// DialogResult closes a form shown with ShowDialog.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and positions the controls inside BeginInit and SuspendLayout so layout runs
		/// once at the end. It makes buttonInsert the AcceptButton and buttonCancel the
		/// CancelButton, and also gives buttonCancel its own Cancel result, so Esc closes the
		/// dialog. It subscribes the Load, selection, double-click and click handlers that drive
		/// the flow.
		/// </summary>
		private void InitializeComponent() {
			this.buttonInsert = new Button();
			this.buttonCancel = new Button();
			this.textBox1 = new TextBox();
			this.listBoxOperators = new ListBox();
			this.label1 = new Label();
			this.exampleImage = new PictureBox();
			this.label2 = new Label();
			this.label3 = new Label();
			((System.ComponentModel.ISupportInitialize)this.exampleImage).BeginInit();
			this.SuspendLayout();
			// buttonInsert
			this.buttonInsert.Location = new Point(200, 345);
			this.buttonInsert.Name = "buttonInsert";
			this.buttonInsert.Size = new Size(75, 23);
			this.buttonInsert.TabIndex = 2;
			this.buttonInsert.UseVisualStyleBackColor = true;
			this.buttonInsert.Click += new EventHandler(this.buttonInsert_Click);
			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(281, 345);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// textBox1
			this.textBox1.BackColor = SystemColors.Control;
			this.textBox1.Location = new Point(12, 235);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = ScrollBars.Vertical;
			this.textBox1.Size = new Size(344, 104);
			this.textBox1.TabIndex = 1;
			// listBoxOperators
			this.listBoxOperators.FormattingEnabled = true;
			this.listBoxOperators.Location = new Point(12, 25);
			this.listBoxOperators.Name = "listBoxOperators";
			this.listBoxOperators.Size = new Size(344, 108);
			this.listBoxOperators.TabIndex = 0;
			this.listBoxOperators.SelectedIndexChanged += new EventHandler(this.listBoxOperators_SelectedIndexChanged);
			this.listBoxOperators.DoubleClick += new EventHandler(this.buttonInsert_Click);
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0, 13);
			this.label1.TabIndex = 4;
			// exampleImage
			this.exampleImage.BackgroundImageLayout = ImageLayout.Center;
			this.exampleImage.Location = new Point(12, 152);
			this.exampleImage.Name = "exampleImage";
			this.exampleImage.Size = new Size(344, 64);
			this.exampleImage.TabIndex = 5;
			this.exampleImage.TabStop = false;
			// label2
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 136);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0, 13);
			this.label2.TabIndex = 4;
			// label3
			this.label3.AutoSize = true;
			this.label3.Location = new Point(12, 219);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0, 13);
			this.label3.TabIndex = 4;
			// InsertOperators
			this.AcceptButton = this.buttonInsert;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(368, 380);
			this.Controls.Add(this.exampleImage);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBoxOperators);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonInsert);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertOperators";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.InsertOperators_Load);
			((System.ComponentModel.ISupportInitialize)this.exampleImage).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
