/*
 * In the base class, Ok only sets DialogResult to OK. Cancel closes through its own DialogResult,
 * and being the CancelButton it also answers Escape. The entry constructor stores the entry before
 * it builds the controls.
 */
using System;
using System.Windows.Forms;

namespace ObroLin
{
	/// <summary>
	/// Base of the edit dialogs: holds the entry and the Ok and Cancel buttons. Subclasses place
	/// the buttons, add their fields and override buttonOk_Click to write them to the entry.
	/// </summary>
	public class BaseEdit : Form
	{
		public BaseList.BaseEntry _entry;
		protected System.Windows.Forms.Button buttonOk;
		protected System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.IContainer components = null;

		public BaseEdit()
		{
			InitializeComponent();
		}

		public BaseEdit(BaseList.BaseEntry entry)
		{
			_entry = entry;
			InitializeComponent();
		}

		/// <summary>
		/// An override must set DialogResult itself, since the base writes nothing to the entry.
		/// </summary>
		protected virtual void buttonOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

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
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 12);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(93, 12);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// BaseEdit
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(180, 47);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "BaseEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BaseEdit";
			this.ResumeLayout(false);
		}
	}
}
