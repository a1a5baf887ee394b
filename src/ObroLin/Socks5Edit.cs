/*
 * Shows a Socks5Entry in five text boxes and an SSL check box, with the password box masked by
 * '*', and writes the values back into the same entry on Ok. The constructor fills the boxes only
 * after InitializeComponent has created them. A failure while filling leaves the remaining boxes
 * empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	/// <summary>
	/// Dialog for a Socks5Entry. Fields are written in order on Ok; a port that is not a whole
	/// number keeps its old value, as in SiteEntryEdit.
	/// </summary>
	public class Socks5Edit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelIp;
		private System.Windows.Forms.TextBox textBoxIp;
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.TextBox textBoxUser;
		private System.Windows.Forms.Label labelPass;
		private System.Windows.Forms.TextBox textBoxPass;
		private System.Windows.Forms.CheckBox checkBoxSsl;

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
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelIp = new System.Windows.Forms.Label();
			this.textBoxIp = new System.Windows.Forms.TextBox();
			this.labelPort = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.labelUser = new System.Windows.Forms.Label();
			this.textBoxUser = new System.Windows.Forms.TextBox();
			this.labelPass = new System.Windows.Forms.Label();
			this.textBoxPass = new System.Windows.Forms.TextBox();
			this.checkBoxSsl = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 230);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(93, 230);
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(12, 9);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(38, 13);
			this.labelName.TabIndex = 2;
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(12, 25);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(188, 20);
			this.textBoxName.TabIndex = 3;
			// 
			// labelIp
			// 
			this.labelIp.AutoSize = true;
			this.labelIp.Location = new System.Drawing.Point(12, 48);
			this.labelIp.Name = "labelIp";
			this.labelIp.Size = new System.Drawing.Size(20, 13);
			this.labelIp.TabIndex = 4;
			this.labelIp.Text = "Ip:";
			// 
			// textBoxIp
			// 
			this.textBoxIp.Location = new System.Drawing.Point(12, 64);
			this.textBoxIp.Name = "textBoxIp";
			this.textBoxIp.Size = new System.Drawing.Size(188, 20);
			this.textBoxIp.TabIndex = 5;
			// 
			// labelPort
			// 
			this.labelPort.AutoSize = true;
			this.labelPort.Location = new System.Drawing.Point(12, 87);
			this.labelPort.Name = "labelPort";
			this.labelPort.Size = new System.Drawing.Size(29, 13);
			this.labelPort.TabIndex = 6;
			this.labelPort.Text = "Port:";
			// 
			// textBoxPort
			// 
			this.textBoxPort.Location = new System.Drawing.Point(12, 103);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(188, 20);
			this.textBoxPort.TabIndex = 7;
			// 
			// labelUser
			// 
			this.labelUser.AutoSize = true;
			this.labelUser.Location = new System.Drawing.Point(12, 126);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size(58, 13);
			this.labelUser.TabIndex = 8;
			this.labelUser.Text = "Username:";
			// 
			// textBoxUser
			// 
			this.textBoxUser.Location = new System.Drawing.Point(12, 142);
			this.textBoxUser.Name = "textBoxUser";
			this.textBoxUser.Size = new System.Drawing.Size(188, 20);
			this.textBoxUser.TabIndex = 9;
			// 
			// labelPass
			// 
			this.labelPass.AutoSize = true;
			this.labelPass.Location = new System.Drawing.Point(12, 165);
			this.labelPass.Name = "labelPass";
			this.labelPass.Size = new System.Drawing.Size(33, 13);
			this.labelPass.TabIndex = 10;
			this.labelPass.Text = "Pass:";
			// 
			// textBoxPass
			// 
			this.textBoxPass.Location = new System.Drawing.Point(12, 181);
			this.textBoxPass.Name = "textBoxPass";
			this.textBoxPass.PasswordChar = '*';
			this.textBoxPass.Size = new System.Drawing.Size(188, 20);
			this.textBoxPass.TabIndex = 11;
			// 
			// checkBoxSsl
			// 
			this.checkBoxSsl.AutoSize = true;
			this.checkBoxSsl.Location = new System.Drawing.Point(12, 207);
			this.checkBoxSsl.Name = "checkBoxSsl";
			this.checkBoxSsl.Size = new System.Drawing.Size(68, 17);
			this.checkBoxSsl.TabIndex = 12;
			this.checkBoxSsl.Text = "Use SSL";
			this.checkBoxSsl.UseVisualStyleBackColor = true;
			// 
			// Socks5Edit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(240, 265);
			this.Controls.Add(this.checkBoxSsl);
			this.Controls.Add(this.textBoxPass);
			this.Controls.Add(this.labelPass);
			this.Controls.Add(this.textBoxUser);
			this.Controls.Add(this.labelUser);
			this.Controls.Add(this.textBoxPort);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.textBoxIp);
			this.Controls.Add(this.labelIp);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Name = "Socks5Edit";
			this.Text = "Socks5Edit";
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public Socks5Edit()
		{
			InitializeComponent();
		}

		public Socks5Edit(Socks5Entry entry) : base(entry)
		{
			_entry = entry;
			InitializeComponent();
			try
			{
				this.textBoxName.Text = ((Socks5Entry)_entry).name;
				this.textBoxIp.Text = ((Socks5Entry)_entry).ip;
				this.textBoxPort.Text = ((Socks5Entry)_entry).port.ToString();
				this.textBoxUser.Text = ((Socks5Entry)_entry).username;
				this.textBoxPass.Text = ((Socks5Entry)_entry).userpass;
				this.checkBoxSsl.Checked = ((Socks5Entry)_entry).usessl;
			}
			catch(Exception)
			{
			}
		}

		protected override void buttonOk_Click(object sender, EventArgs e)
		{
			// The port is parsed first. "21" gives 21, but "" or "21a" throws, so no field changes
			// and DialogResult is not set, leaving the dialog open for another try.
			// Convert.ToInt32 also accepts numbers above 65535, such as "70000", and that value is
			// stored.
			try
			{
				((Socks5Entry)_entry).port = System.Convert.ToInt32(this.textBoxPort.Text);
				((Socks5Entry)_entry).name = this.textBoxName.Text;
				((Socks5Entry)_entry).ip = this.textBoxIp.Text;
				((Socks5Entry)_entry).username = this.textBoxUser.Text;
				((Socks5Entry)_entry).userpass = this.textBoxPass.Text;
				((Socks5Entry)_entry).usessl = this.checkBoxSsl.Checked;
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception)
			{
			}
		}
	}
}
