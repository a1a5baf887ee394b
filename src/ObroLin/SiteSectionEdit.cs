/*
 * Dialog that edits a section entry's name: the constructor puts the entry's name into the text
 * box, and OK copies the text back into the same entry.
 */
using System;
using System.Windows.Forms;

namespace ObroLin
{
	public class SiteSectionEdit : BaseEdit
	{
		private TextBox textBoxSection;
		private Label labelSection;
		private System.ComponentModel.IContainer components;

		public SiteSectionEdit()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The base receives the entry too; the text box is filled only after InitializeComponent
		/// has created it.
		/// </summary>
		public SiteSectionEdit(BaseList.SectionEntry entry) : base(entry)
		{
			this._entry = entry;
			InitializeComponent();
			try
			{
				textBoxSection.Text = ((BaseList.SectionEntry)_entry).name;
			}
			catch (Exception) {}
		}

		protected override void buttonOk_Click(object sender, EventArgs e) 
		{
			try
			{
				((BaseList.SectionEntry)_entry).name = this.textBoxSection.Text;
			}
			catch (Exception) {}
			// Set after the try, so OK closes the dialog even if writing the name failed.
			this.DialogResult = DialogResult.OK;
		}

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
		private void InitializeComponent() 
		{
			this.textBoxSection = new System.Windows.Forms.TextBox();
			this.labelSection = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(7, 60);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(88, 60);
			// 
			// textBoxSection
			// 
			this.textBoxSection.Location = new System.Drawing.Point(9, 25);
			this.textBoxSection.Name = "textBoxSection";
			this.textBoxSection.Size = new System.Drawing.Size(100, 20);
			this.textBoxSection.TabIndex = 6;
			// 
			// labelSection
			// 
			this.labelSection.AutoSize = true;
			this.labelSection.Location = new System.Drawing.Point(9, 9);
			this.labelSection.Name = "labelSection";
			this.labelSection.Size = new System.Drawing.Size(75, 13);
			this.labelSection.TabIndex = 5;
			this.labelSection.Text = "Section name:";
			// 
			// SiteSectionEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(193, 95);
			this.Controls.Add(this.textBoxSection);
			this.Controls.Add(this.labelSection);
			this.Name = "SiteSectionEdit";
			this.Text = "SiteSectionEdit";
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.labelSection, 0);
			this.Controls.SetChildIndex(this.textBoxSection, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
