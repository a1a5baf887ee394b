/*
 * Copies a SkipTargetEntry's description, pattern and case flag into two text boxes and a check
 * box, and writes them back into that entry on Ok. The pattern is stored as typed, because nothing
 * here compiles or checks it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	/// <summary>
	/// Dialog for a SkipTargetEntry: description, pattern and case flag, written on Ok.
	/// </summary>
	public class SkipRegExpEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelDesc;
		private System.Windows.Forms.TextBox textBoxDesc;
		private System.Windows.Forms.Label labelRegexp;
		private System.Windows.Forms.TextBox textBoxRegexp;
		private System.Windows.Forms.CheckBox checkBoxcase;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelDesc = new System.Windows.Forms.Label();
			this.textBoxDesc = new System.Windows.Forms.TextBox();
			this.labelRegexp = new System.Windows.Forms.Label();
			this.textBoxRegexp = new System.Windows.Forms.TextBox();
			this.checkBoxcase = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 113);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(93, 113);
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
			this.labelRegexp.Size = new System.Drawing.Size(70, 13);
			this.labelRegexp.TabIndex = 7;
			this.labelRegexp.Text = "Skip regexp:";
			// 
			// textBoxRegexp
			// 
			this.textBoxRegexp.Location = new System.Drawing.Point(12, 64);
			this.textBoxRegexp.Name = "textBoxRegexp";
			this.textBoxRegexp.Size = new System.Drawing.Size(208, 20);
			this.textBoxRegexp.TabIndex = 8;
			// 
			// checkBoxcase
			// 
			this.checkBoxcase.AutoSize = true;
			this.checkBoxcase.Location = new System.Drawing.Point(12, 90);
			this.checkBoxcase.Name = "checkBoxcase";
			this.checkBoxcase.Size = new System.Drawing.Size(102, 17);
			this.checkBoxcase.TabIndex = 9;
			this.checkBoxcase.Text = "Case insensitive";
			this.checkBoxcase.UseVisualStyleBackColor = true;
			// 
			// SkipRegExpEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(232, 148);
			this.Controls.Add(this.checkBoxcase);
			this.Controls.Add(this.labelRegexp);
			this.Controls.Add(this.textBoxRegexp);
			this.Controls.Add(this.labelDesc);
			this.Controls.Add(this.textBoxDesc);
			this.Name = "SkipRegExpEdit";
			this.Text = "SkipRegExpEdit";
			this.Controls.SetChildIndex(this.textBoxDesc, 0);
			this.Controls.SetChildIndex(this.labelDesc, 0);
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.textBoxRegexp, 0);
			this.Controls.SetChildIndex(this.labelRegexp, 0);
			this.Controls.SetChildIndex(this.checkBoxcase, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public SkipRegExpEdit()
		{
			InitializeComponent();
		}

		public SkipRegExpEdit(SkipTargetEntry entry) : base(entry)
		{
			_entry = entry;
			InitializeComponent();
			try {
				textBoxDesc.Text = ((SkipTargetEntry)_entry).description;
				textBoxRegexp.Text = ((SkipTargetEntry)_entry).regexp;
				checkBoxcase.Checked = ((SkipTargetEntry)_entry).caseinsensitive;
			} catch (Exception){
			}
		}

		protected override void buttonOk_Click(object sender, EventArgs e)
		{
			try
			{
				((SkipTargetEntry)_entry).description = textBoxDesc.Text;
				((SkipTargetEntry)_entry).regexp = textBoxRegexp.Text;
				((SkipTargetEntry)_entry).caseinsensitive = checkBoxcase.Checked;
			}
			catch (Exception)
			{
			}
			// Here OK is set after the catch, so the dialog closes with OK even when the writes
			// failed, for example with a null entry.
			DialogResult = DialogResult.OK;
		}
	}
}
