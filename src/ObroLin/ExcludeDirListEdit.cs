/*
 * Modal dialog that edits the dir string of one DirListExcludeDir: the constructor copies it into
 * a text box, and the OK handler writes the box back onto the same object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	public class ExcludeDirListEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelDir;
		private System.Windows.Forms.TextBox textBoxDir;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.labelDir = new System.Windows.Forms.Label();
			this.textBoxDir = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 51);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(93, 51);
			// 
			// labelDir
			// 
			this.labelDir.AutoSize = true;
			this.labelDir.Location = new System.Drawing.Point(12, 9);
			this.labelDir.Name = "labelDir";
			this.labelDir.Size = new System.Drawing.Size(110, 13);
			this.labelDir.TabIndex = 12;
			this.labelDir.Text = "Dir regexp to exclude:";
			// 
			// textBoxDir
			// 
			this.textBoxDir.Location = new System.Drawing.Point(12, 25);
			this.textBoxDir.Name = "textBoxDir";
			this.textBoxDir.Size = new System.Drawing.Size(372, 20);
			this.textBoxDir.TabIndex = 11;
			// 
			// ExcludeDirListEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(389, 82);
			this.Controls.Add(this.labelDir);
			this.Controls.Add(this.textBoxDir);
			this.Name = "ExcludeDirListEdit";
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.textBoxDir, 0);
			this.Controls.SetChildIndex(this.labelDir, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public ExcludeDirListEdit()
		{
			InitializeComponent();
		}
		public ExcludeDirListEdit(DirListExcludeDir entry)
			:base(entry)
		{
			_entry = entry;
			InitializeComponent();
			try
			{
				this.textBoxDir.Text = entry.dir;
			}
			catch(Exception)
			{
			}
		}
		
		protected override void buttonOk_Click(object sender, EventArgs e)
		{
			try
			{
				((DirListExcludeDir)_entry).dir = this.textBoxDir.Text;
			}
			catch(Exception)
			{
			}
			// Set outside the try, so the dialog closes with OK even when writing the text back
			// threw.
			this.DialogResult = DialogResult.OK;
		}
	}
}
