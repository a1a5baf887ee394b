/*
 * Modal dialog that edits a BncEntry's ip, port and working flag: the constructor loads them into
 * controls, and the OK handler writes them back to the same object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	public class SiteEntryEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox checkBoxWorking;
		private System.Windows.Forms.TextBox textBoxBncip;
		private System.Windows.Forms.Label labelBncip;
		private System.Windows.Forms.TextBox textBoxBncport;
		private System.Windows.Forms.Label labelBncport;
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxWorking = new System.Windows.Forms.CheckBox();
			this.textBoxBncip = new System.Windows.Forms.TextBox();
			this.labelBncip = new System.Windows.Forms.Label();
			this.textBoxBncport = new System.Windows.Forms.TextBox();
			this.labelBncport = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 130);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(93, 130);
			// 
			// checkBoxWorking
			// 
			this.checkBoxWorking.Location = new System.Drawing.Point(12, 90);
			this.checkBoxWorking.Name = "checkBoxWorking";
			this.checkBoxWorking.Size = new System.Drawing.Size(75, 19);
			this.checkBoxWorking.TabIndex = 71;
			this.checkBoxWorking.Text = "Working";
			// 
			// textBoxBncip
			// 
			this.textBoxBncip.Location = new System.Drawing.Point(12, 25);
			this.textBoxBncip.Name = "textBoxBncip";
			this.textBoxBncip.Size = new System.Drawing.Size(188, 20);
			this.textBoxBncip.TabIndex = 70;
			// 
			// labelBncip
			// 
			this.labelBncip.AutoSize = true;
			this.labelBncip.Location = new System.Drawing.Point(12, 9);
			this.labelBncip.Name = "labelBncip";
			this.labelBncip.Size = new System.Drawing.Size(40, 13);
			this.labelBncip.TabIndex = 69;
			this.labelBncip.Text = "Bnc ip:";
			// 
			// textBoxBncport
			// 
			this.textBoxBncport.Location = new System.Drawing.Point(12, 64);
			this.textBoxBncport.Name = "textBoxBncport";
			this.textBoxBncport.Size = new System.Drawing.Size(188, 20);
			this.textBoxBncport.TabIndex = 68;
			// 
			// labelBncport
			// 
			this.labelBncport.AutoSize = true;
			this.labelBncport.Location = new System.Drawing.Point(12, 48);
			this.labelBncport.Name = "labelBncport";
			this.labelBncport.Size = new System.Drawing.Size(50, 13);
			this.labelBncport.TabIndex = 67;
			this.labelBncport.Text = "Bnc port:";
			// 
			// SiteEntryEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(240, 165);
			this.Controls.Add(this.checkBoxWorking);
			this.Controls.Add(this.textBoxBncip);
			this.Controls.Add(this.labelBncip);
			this.Controls.Add(this.textBoxBncport);
			this.Controls.Add(this.labelBncport);
			this.Name = "SiteEntryEdit";
			this.Text = "SiteEntryEdit";
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.labelBncport, 0);
			this.Controls.SetChildIndex(this.textBoxBncport, 0);
			this.Controls.SetChildIndex(this.labelBncip, 0);
			this.Controls.SetChildIndex(this.textBoxBncip, 0);
			this.Controls.SetChildIndex(this.checkBoxWorking, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public SiteEntryEdit()
		{
			InitializeComponent();
		}
		public SiteEntryEdit(BncEntry entry)
			:base(entry)
		{
			_entry = entry;
			InitializeComponent();
			// Fields load in order, so if one throws, the controls after it keep their designer
			// defaults.
			try
			{
				this.textBoxBncip.Text = ((BncEntry)_entry).ip;
				this.textBoxBncport.Text = ((BncEntry)_entry).port.ToString();
				this.checkBoxWorking.Checked = ((BncEntry)_entry).working;
			}
			catch(Exception)
			{
			}
		}
		
		/// <summary>
		/// If the port text is not a whole number that fits an int, nothing is saved and the
		/// dialog stays open.
		/// </summary>
		protected override void buttonOk_Click(object sender, EventArgs e)
		{
			// Port is converted first, so text such as "80a" or "" fails before working or ip
			// change, while "8080" becomes 8080.
			try
			{
				((BncEntry)_entry).port = System.Convert.ToInt32(this.textBoxBncport.Text);
				((BncEntry)_entry).working = this.checkBoxWorking.Checked;
				((BncEntry)_entry).ip = this.textBoxBncip.Text;
				// Reached only after all three assignments succeed, and setting DialogResult is
				// what closes the dialog.
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception)
			{
			}
		}
	}
}
