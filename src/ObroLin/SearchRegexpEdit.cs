/*
 * Dialog that edits a search-regex entry. The constructor loads the description, regex, case flag
 * and the target and skip lists into the controls, and OK writes the description, regex and case
 * flag back into the entry.
 */
using System;
using System.Windows.Forms;

namespace ObroLin
{
	public class SearchRegexpEdit : BaseEdit
	{
		private Label labelDesc;
		private TextBox textBoxDesc;
		private System.ComponentModel.IContainer components;
		private Label labelRegexp;
		private TextBox textBoxRegexp;
		private SearchTargetEditor searchTargetEditor1;
		private CheckBox checkBoxcase;
		private SkipRegExpEditor skipRegExpEditor1;

		/// <summary>
		/// The components container is disposed only when disposing is true; the base Dispose runs
		/// in both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
            this.labelDesc = new System.Windows.Forms.Label();
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.labelRegexp = new System.Windows.Forms.Label();
            this.textBoxRegexp = new System.Windows.Forms.TextBox();
            this.searchTargetEditor1 = new ObroLin.SearchTargetEditor();
            this.checkBoxcase = new System.Windows.Forms.CheckBox();
            this.skipRegExpEditor1 = new ObroLin.SkipRegExpEditor();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(12, 283);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(93, 283);
            // 
            // labelDesc
            // 
            this.labelDesc.AutoSize = true;
            this.labelDesc.Location = new System.Drawing.Point(12, 9);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(63, 13);
            this.labelDesc.TabIndex = 5;
            this.labelDesc.Text = "Description:";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.Location = new System.Drawing.Point(12, 25);
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Size = new System.Drawing.Size(208, 20);
            this.textBoxDesc.TabIndex = 6;
            // 
            // labelRegexp
            // 
            this.labelRegexp.AutoSize = true;
            this.labelRegexp.Location = new System.Drawing.Point(12, 48);
            this.labelRegexp.Name = "labelRegexp";
            this.labelRegexp.Size = new System.Drawing.Size(79, 13);
            this.labelRegexp.TabIndex = 7;
            this.labelRegexp.Text = "Search regexp:";
            // 
            // textBoxRegexp
            // 
            this.textBoxRegexp.Location = new System.Drawing.Point(12, 64);
            this.textBoxRegexp.Name = "textBoxRegexp";
            this.textBoxRegexp.Size = new System.Drawing.Size(208, 20);
            this.textBoxRegexp.TabIndex = 8;
            // 
            // searchTargetEditor1
            // 
            this.searchTargetEditor1.list = null;
            this.searchTargetEditor1.Location = new System.Drawing.Point(527, 12);
            this.searchTargetEditor1.Name = "searchTargetEditor1";
            this.searchTargetEditor1.Size = new System.Drawing.Size(295, 299);
            this.searchTargetEditor1.TabIndex = 9;
            // 
            // checkBoxcase
            // 
            this.checkBoxcase.AutoSize = true;
            this.checkBoxcase.Location = new System.Drawing.Point(12, 90);
            this.checkBoxcase.Name = "checkBoxcase";
            this.checkBoxcase.Size = new System.Drawing.Size(102, 17);
            this.checkBoxcase.TabIndex = 10;
            this.checkBoxcase.Text = "Case insensitive";
            this.checkBoxcase.UseVisualStyleBackColor = true;
            // 
            // skipRegExpEditor1
            // 
            this.skipRegExpEditor1.list = null;
            this.skipRegExpEditor1.Location = new System.Drawing.Point(226, 12);
            this.skipRegExpEditor1.Name = "skipRegExpEditor1";
            this.skipRegExpEditor1.Size = new System.Drawing.Size(295, 299);
            this.skipRegExpEditor1.TabIndex = 11;
            // 
            // SearchRegexpEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(828, 318);
            this.Controls.Add(this.skipRegExpEditor1);
            this.Controls.Add(this.checkBoxcase);
            this.Controls.Add(this.searchTargetEditor1);
            this.Controls.Add(this.labelRegexp);
            this.Controls.Add(this.textBoxRegexp);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.textBoxDesc);
            this.Name = "SearchRegexpEdit";
            this.Text = "SearchRegexpEdit";
            this.Controls.SetChildIndex(this.textBoxDesc, 0);
            this.Controls.SetChildIndex(this.labelDesc, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.textBoxRegexp, 0);
            this.Controls.SetChildIndex(this.labelRegexp, 0);
            this.Controls.SetChildIndex(this.searchTargetEditor1, 0);
            this.Controls.SetChildIndex(this.checkBoxcase, 0);
            this.Controls.SetChildIndex(this.skipRegExpEditor1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		
		public SearchRegexpEdit()
		{
			InitializeComponent();
		}
		/// <summary>
		/// InitializeComponent must run before the controls are filled; an exception while filling
		/// stops at that control and leaves the rest at their defaults.
		/// </summary>
		public SearchRegexpEdit(BaseList.SearchRegexEntry entry) : base(entry)
		{
			this._entry = entry;
			InitializeComponent();
			try
			{
				textBoxDesc.Text = ((BaseList.SearchRegexEntry)_entry).desc;
				textBoxRegexp.Text = ((BaseList.SearchRegexEntry)_entry).regex;
				searchTargetEditor1.list = ((BaseList.SearchRegexEntry)_entry).targetlist;
				checkBoxcase.Checked = ((BaseList.SearchRegexEntry)_entry).caseinsensitive;
				skipRegExpEditor1.list = ((BaseList.SearchRegexEntry)_entry).skiplist;
			}
			catch (Exception) {}
		}

		protected override void buttonOk_Click(object sender, EventArgs e) 
		{
			try
			{
				((BaseList.SearchRegexEntry)_entry).desc = this.textBoxDesc.Text;
				((BaseList.SearchRegexEntry)_entry).regex = this.textBoxRegexp.Text;
				((BaseList.SearchRegexEntry)_entry).caseinsensitive = this.checkBoxcase.Checked;
			}
			catch (Exception) {}
			// Set outside the try, so the dialog closes with OK even when a write above throws.
			this.DialogResult = DialogResult.OK;
		}
	}
}
