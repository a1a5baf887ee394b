/*
 * Dialog that edits the directory pattern of one BaseList.CompleteExcludeDir entry: the
 * constructor copies entry.dir into the text box, and OK writes the box back into that same entry
 * before closing with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroLin
{
	public class ExcludeCompleteDirEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelDir;
		private System.Windows.Forms.TextBox textBoxDir;

		public ExcludeCompleteDirEdit ()
		{
			InitializeComponent();
		}
		public ExcludeCompleteDirEdit ( BaseList.CompleteExcludeDir entry ) : base ( entry )
		{
			_entry = entry;
			InitializeComponent();
			try 
			{
				textBoxDir.Text = entry.dir;
			} 
			catch ( Exception ) 
			{}
		}
		/// <summary>
		/// Writes through the same entry reference the constructor received, so the owning list
		/// sees the new text without any copy back.
		/// </summary>
		protected override void buttonOk_Click ( object sender, System.EventArgs e )
		{
			try 
			{
				( ( BaseList.CompleteExcludeDir ) _entry ).dir = textBoxDir.Text;
			} 
			catch ( Exception ) 
			{}
			DialogResult = DialogResult.OK;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			buttonOk.Location = new System.Drawing.Point( 12, 51 );
			// 
			// buttonCancel
			// 
			buttonCancel.Location = new System.Drawing.Point( 93, 51 );
			// 
			// labelDir
			// 
			this.labelDir.AutoSize = true;
			this.labelDir.Location = new System.Drawing.Point(12, 9);
			this.labelDir.Name = "labelDir";
			this.labelDir.Size = new System.Drawing.Size(110, 13);
			this.labelDir.TabIndex = 10;
			this.labelDir.Text = "Dir regexp to exclude:";
			// 
			// textBoxDir
			// 
			this.textBoxDir.Location = new System.Drawing.Point(12, 25);
			this.textBoxDir.Name = "textBoxDir";
			this.textBoxDir.Size = new System.Drawing.Size(372, 20);
			this.textBoxDir.TabIndex = 9;
			// 
			// ExcludeCompleteDirEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(394, 82);
			this.Controls.Add(this.labelDir);
			this.Controls.Add(this.textBoxDir);
			this.Name = "ExcludeCompleteDirEdit";
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.textBoxDir, 0);
			this.Controls.SetChildIndex(this.labelDir, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
