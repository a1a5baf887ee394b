/*
 * Dialog that edits a SearchTargetEntry: the constructor copies its path and sitename into two
 * text boxes, and the OK handler writes the text back into the same object and closes with
 * DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	public class SearchTargetEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label labelSite;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelDir;
		private System.Windows.Forms.TextBox textBoxDir;
		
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
            this.labelSite = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelDir = new System.Windows.Forms.Label();
            this.textBoxDir = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(12, 90);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(93, 90);
            // 
            // labelSite
            // 
            this.labelSite.AutoSize = true;
            this.labelSite.Location = new System.Drawing.Point(12, 9);
            this.labelSite.Name = "labelSite";
            this.labelSite.Size = new System.Drawing.Size(89, 13);
            this.labelSite.TabIndex = 5;
            this.labelSite.Text = "Target site name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(12, 25);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(100, 20);
            this.textBoxName.TabIndex = 6;
            // 
            // labelDir
            // 
            this.labelDir.AutoSize = true;
            this.labelDir.Location = new System.Drawing.Point(12, 48);
            this.labelDir.Name = "labelDir";
            this.labelDir.Size = new System.Drawing.Size(55, 13);
            this.labelDir.TabIndex = 7;
            this.labelDir.Text = "Target dir:";
            // 
            // textBoxDir
            // 
            this.textBoxDir.Location = new System.Drawing.Point(12, 64);
            this.textBoxDir.Name = "textBoxDir";
            this.textBoxDir.Size = new System.Drawing.Size(100, 20);
            this.textBoxDir.TabIndex = 8;
            // 
            // SearchTargetEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(238, 125);
            this.Controls.Add(this.labelDir);
            this.Controls.Add(this.textBoxDir);
            this.Controls.Add(this.labelSite);
            this.Controls.Add(this.textBoxName);
            this.Name = "SearchTargetEdit";
            this.Text = "SearchTargetEdit";
            this.Controls.SetChildIndex(this.textBoxName, 0);
            this.Controls.SetChildIndex(this.labelSite, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.textBoxDir, 0);
            this.Controls.SetChildIndex(this.labelDir, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public SearchTargetEdit()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The text boxes exist only after InitializeComponent, so they are filled after it; a
		/// failed cast leaves them empty.
		/// </summary>
		public SearchTargetEdit(SearchTargetEntry entry) : base(entry)
		{
			_entry = entry;
			InitializeComponent();

			try {
                textBoxDir.Text = ((SearchTargetEntry)_entry).path;
                textBoxName.Text = ((SearchTargetEntry)_entry).sitename;
			} catch (Exception){
			}

		}

        /// <summary>
        /// The entry is changed in place, and DialogResult is set even if the write-back threw, so
        /// the caller sees OK either way.
        /// </summary>
        protected override void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                ((SearchTargetEntry)_entry).path = textBoxDir.Text;
                ((SearchTargetEntry)_entry).sitename = textBoxName.Text;
            }
            catch (Exception)
            {
            }
            DialogResult = DialogResult.OK;
        }
	}
}
