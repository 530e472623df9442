/*
 * Shows a dialog that lists snippet files from the application's "snippets" folder and shows the
 * selected one's title, description, shortcut and author line. Loading fills the list and selects
 * the first item, and that selection fires the handler that records FileToOpen and fills the
 * detail fields. The Insert button or a double-click returns OK. The caller can then read
 * FileToOpen, InsertInsideArea and AreaLabel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalviMex.Control;
using TalviMex.Manager;

namespace TalviMex.Desktop
{
	public class SnippetsManager : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Button btnCancel;
		private Button btnInsert;
		private ListBox ltSnippets;
		private Label lblSnippetsList;
		private Label lblDescription;
		private TextBox tbDescription;
		private Label lbTitle;
		private TextBox tbAuthorCompany;
		private Label lblAuthorCompany;
		private CheckBox cbInserInsideArea;
		private Label lblShortcut;
		private TextBox tbShortcut;

		public SnippetsManager()
		{
			InitializeComponent();
			// Captions come from the localized string table by index, and the author label joins
			// three entries with the same separators used for the author text.
			lblSnippetsList.Text = GlobalParams.StringsGUI[519] + ":";
			lblDescription.Text = GlobalParams.StringsGUI[189] + ":";
			lblShortcut.Text = GlobalParams.StringsGUI[520] + ":";
			lblAuthorCompany.Text = GlobalParams.StringsGUI[1] + " (" + GlobalParams.StringsGUI[207] + ") / " + GlobalParams.StringsGUI[98] + ":";
			btnInsert.Text = GlobalParams.StringsGUI[128];
			btnCancel.Text = GlobalParams.StringsGUI[158];
			cbInserInsideArea.Text = GlobalParams.StringsGUI[521];
			this.Text = GlobalParams.StringsGUI[518];
		}

		/// <summary>
		/// Set only by the selection handler, so it stays null if no snippet is ever selected.
		/// </summary>
		public string FileToOpen { get; private set; }

		public bool InsertInsideArea
		{
			get { return cbInserInsideArea.Checked; }
			set { cbInserInsideArea.Checked = value; }
		}

		public string AreaLabel
		{
			// Holds the selected snippet's title, because the selection handler writes
			// MetaInfo.Title into this label.
			get { return this.lbTitle.Text; }
		}

		private void SnippetsManager_Load(object sender, EventArgs e)
		{
			List<DataFile> files = DataFiles.LoadFilesInfo(GlobalParams.ApplicationPath + "snippets");
			this.ltSnippets.Items.AddRange(files.ToArray());
			// Setting index 0 raises SelectedIndexChanged, which fills the details, and an empty
			// list skips this.
			if(this.ltSnippets.Items.Count > 0)
			{
                this.ltSnippets.SelectedIndex = 0;
			}
		}

		private void ltSnippets_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips the -1 index the ListBox reports when nothing is selected.
			if(this.ltSnippets.SelectedIndex != -1 && this.ltSnippets.Items.Count > 0)
			{
                DataFile f = (DataFile)this.ltSnippets.Items[this.ltSnippets.SelectedIndex];

				this.FileToOpen = f.FileName;

				lbTitle.Text = f.MetaInfo.Title;
				tbDescription.Text = f.MetaInfo.Description;

                tbShortcut.Text = f.Shortcut;

				tbAuthorCompany.Text = f.MetaInfo.Author;
				// Builds "Author (Company) / Translator", leaving out each part that is null or
				// empty.
				if(!string.IsNullOrEmpty(f.MetaInfo.Company))
				{
					tbAuthorCompany.Text += " (" + f.MetaInfo.Company + ")";
				}
				if(!string.IsNullOrEmpty(f.MetaInfo.Translator))
				{
					tbAuthorCompany.Text += " / " + f.MetaInfo.Translator;
				}
			}
		}

		/// <summary>
		/// Bound to the list's double-click, so setting OK here ends a modal ShowDialog just as the
		/// Insert button does.
		/// </summary>
		private void OpenSnippet(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new Button();
			this.btnInsert = new Button();
			this.ltSnippets = new ListBox();
			this.lblSnippetsList = new Label();
			this.lblDescription = new Label();
			this.tbDescription = new TextBox();
			this.lbTitle = new Label();
			this.tbAuthorCompany = new TextBox();
			this.lblAuthorCompany = new Label();
			this.cbInserInsideArea = new CheckBox();
			this.lblShortcut = new Label();
			this.tbShortcut = new TextBox();
			this.SuspendLayout();
			// btnCancel
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(430, 242);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.UseVisualStyleBackColor = true;
			// btnInsert
			this.btnInsert.DialogResult = DialogResult.OK;
			this.btnInsert.Location = new Point(349, 242);
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.Size = new Size(75, 23);
			this.btnInsert.TabIndex = 0;
			this.btnInsert.UseVisualStyleBackColor = true;
			// ltSnippets
			this.ltSnippets.FormattingEnabled = true;
			this.ltSnippets.Location = new Point(12, 24);
			this.ltSnippets.Name = "ltSnippets";
			this.ltSnippets.Size = new Size(196, 212);
			this.ltSnippets.TabIndex = 1;
			this.ltSnippets.SelectedIndexChanged += new EventHandler(this.ltSnippets_SelectedIndexChanged);
			this.ltSnippets.DoubleClick += new EventHandler(this.OpenSnippet);
			// lblSnippetsList
			this.lblSnippetsList.AutoSize = true;
			this.lblSnippetsList.Location = new Point(9, 9);
			this.lblSnippetsList.Name = "lblSnippetsList";
			this.lblSnippetsList.Size = new Size(0, 13);
			this.lblSnippetsList.TabIndex = 2;
			// lblDescription
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new Point(214, 57);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new Size(0, 13);
			this.lblDescription.TabIndex = 5;
			// tbDescription
			this.tbDescription.Location = new Point(214, 73);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ReadOnly = true;
			this.tbDescription.ScrollBars = ScrollBars.Both;
			this.tbDescription.Size = new Size(291, 85);
			this.tbDescription.TabIndex = 6;
			// lbTitle
			this.lbTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lbTitle.Location = new Point(214, 0);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new Size(303, 70);
			this.lbTitle.TabIndex = 3;
			this.lbTitle.TextAlign = ContentAlignment.MiddleCenter;
			// tbAuthorCompany
			this.tbAuthorCompany.Location = new Point(214, 216);
			this.tbAuthorCompany.Name = "tbAuthorCompany";
			this.tbAuthorCompany.ReadOnly = true;
			this.tbAuthorCompany.Size = new Size(291, 20);
			this.tbAuthorCompany.TabIndex = 7;
			// lblAuthorCompany
			this.lblAuthorCompany.AutoSize = true;
			this.lblAuthorCompany.Location = new Point(214, 200);
			this.lblAuthorCompany.Name = "lblAuthorCompany";
			this.lblAuthorCompany.Size = new Size(0, 13);
			this.lblAuthorCompany.TabIndex = 4;
			// cbInserInsideArea
			this.cbInserInsideArea.AutoSize = true;
			this.cbInserInsideArea.Location = new Point(12, 246);
			this.cbInserInsideArea.Name = "cbInserInsideArea";
			this.cbInserInsideArea.Size = new Size(15, 14);
			this.cbInserInsideArea.TabIndex = 8;
			this.cbInserInsideArea.UseVisualStyleBackColor = true;
			// lblShortcut
			this.lblShortcut.AutoSize = true;
			this.lblShortcut.Location = new Point(214, 161);
			this.lblShortcut.Name = "lblShortcut";
			this.lblShortcut.Size = new Size(0, 13);
			this.lblShortcut.TabIndex = 4;
			// tbShortcut
			this.tbShortcut.Location = new Point(214, 177);
			this.tbShortcut.Name = "tbShortcut";
			this.tbShortcut.ReadOnly = true;
			this.tbShortcut.Size = new Size(291, 20);
			this.tbShortcut.TabIndex = 7;
			// SnippetsManager
			this.AcceptButton = this.btnInsert;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(517, 277);
			this.Controls.Add(this.cbInserInsideArea);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(this.lbTitle);
			this.Controls.Add(this.tbShortcut);
			this.Controls.Add(this.lblShortcut);
			this.Controls.Add(this.tbAuthorCompany);
			this.Controls.Add(this.lblAuthorCompany);
			this.Controls.Add(this.lblSnippetsList);
			this.Controls.Add(this.ltSnippets);
			this.Controls.Add(this.btnInsert);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SnippetsManager";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.SnippetsManager_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
