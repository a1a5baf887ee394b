/*
 * Shows an IrcChannel's fields in text boxes and a check box, and copies them back into the same
 * entry object on Ok. Both constructors call InitializeComponent, which moves the inherited
 * buttons and adds the new controls. The auto fill boxes are filled and read back even when their
 * group is removed, so an Ok round trip keeps those values.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	/// <summary>
	/// Dialog for an IrcChannel. Without showAutoFill the "Auto fill settings" group is dropped,
	/// as SiteBookmarkEdit drops its tab; its fields then keep the entry's values. A max size that
	/// is not a whole number keeps its old value.
	/// </summary>
	public class IrcChannelEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelKey;
		private System.Windows.Forms.TextBox textBoxKey;
		private System.Windows.Forms.Label labelBlowkey;
		private System.Windows.Forms.TextBox textBoxBlowkey;
		private System.Windows.Forms.GroupBox groupBoxAuto;
		private System.Windows.Forms.Label labelSite;
		private System.Windows.Forms.TextBox textBoxSite;
		private System.Windows.Forms.Label labelDir;
		private System.Windows.Forms.TextBox textBoxDir;
		private System.Windows.Forms.Label labelMaxsize;
		private System.Windows.Forms.TextBox textBoxMaxsize;
		private System.Windows.Forms.CheckBox checkBoxNoleech;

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
			this.labelKey = new System.Windows.Forms.Label();
			this.textBoxKey = new System.Windows.Forms.TextBox();
			this.labelBlowkey = new System.Windows.Forms.Label();
			this.textBoxBlowkey = new System.Windows.Forms.TextBox();
			this.groupBoxAuto = new System.Windows.Forms.GroupBox();
			this.labelSite = new System.Windows.Forms.Label();
			this.textBoxSite = new System.Windows.Forms.TextBox();
			this.labelDir = new System.Windows.Forms.Label();
			this.textBoxDir = new System.Windows.Forms.TextBox();
			this.labelMaxsize = new System.Windows.Forms.Label();
			this.textBoxMaxsize = new System.Windows.Forms.TextBox();
			this.checkBoxNoleech = new System.Windows.Forms.CheckBox();
			this.groupBoxAuto.SuspendLayout();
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
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(12, 9);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(49, 13);
			this.labelName.TabIndex = 2;
			this.labelName.Text = "Channel:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(12, 25);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(188, 20);
			this.textBoxName.TabIndex = 3;
			// 
			// labelKey
			// 
			this.labelKey.AutoSize = true;
			this.labelKey.Location = new System.Drawing.Point(12, 48);
			this.labelKey.Name = "labelKey";
			this.labelKey.Size = new System.Drawing.Size(28, 13);
			this.labelKey.TabIndex = 4;
			this.labelKey.Text = "Key:";
			// 
			// textBoxKey
			// 
			this.textBoxKey.Location = new System.Drawing.Point(12, 64);
			this.textBoxKey.Name = "textBoxKey";
			this.textBoxKey.Size = new System.Drawing.Size(188, 20);
			this.textBoxKey.TabIndex = 5;
			// 
			// labelBlowkey
			// 
			this.labelBlowkey.AutoSize = true;
			this.labelBlowkey.Location = new System.Drawing.Point(12, 87);
			this.labelBlowkey.Name = "labelBlowkey";
			this.labelBlowkey.Size = new System.Drawing.Size(72, 13);
			this.labelBlowkey.TabIndex = 6;
			this.labelBlowkey.Text = "Blowfish key:";
			// 
			// textBoxBlowkey
			// 
			this.textBoxBlowkey.Location = new System.Drawing.Point(12, 103);
			this.textBoxBlowkey.Name = "textBoxBlowkey";
			this.textBoxBlowkey.Size = new System.Drawing.Size(188, 20);
			this.textBoxBlowkey.TabIndex = 7;
			// 
			// groupBoxAuto
			// 
			this.groupBoxAuto.Controls.Add(this.labelSite);
			this.groupBoxAuto.Controls.Add(this.textBoxSite);
			this.groupBoxAuto.Controls.Add(this.labelDir);
			this.groupBoxAuto.Controls.Add(this.textBoxDir);
			this.groupBoxAuto.Controls.Add(this.labelMaxsize);
			this.groupBoxAuto.Controls.Add(this.textBoxMaxsize);
			this.groupBoxAuto.Controls.Add(this.checkBoxNoleech);
			this.groupBoxAuto.Location = new System.Drawing.Point(212, 9);
			this.groupBoxAuto.Name = "groupBoxAuto";
			this.groupBoxAuto.Size = new System.Drawing.Size(212, 144);
			this.groupBoxAuto.TabIndex = 8;
			this.groupBoxAuto.TabStop = false;
			this.groupBoxAuto.Text = "Auto fill settings";
			// 
			// labelSite
			// 
			this.labelSite.AutoSize = true;
			this.labelSite.Location = new System.Drawing.Point(6, 16);
			this.labelSite.Name = "labelSite";
			this.labelSite.Size = new System.Drawing.Size(64, 13);
			this.labelSite.TabIndex = 0;
			this.labelSite.Text = "Default site:";
			// 
			// textBoxSite
			// 
			this.textBoxSite.Location = new System.Drawing.Point(6, 32);
			this.textBoxSite.Name = "textBoxSite";
			this.textBoxSite.Size = new System.Drawing.Size(188, 20);
			this.textBoxSite.TabIndex = 1;
			// 
			// labelDir
			// 
			this.labelDir.AutoSize = true;
			this.labelDir.Location = new System.Drawing.Point(6, 55);
			this.labelDir.Name = "labelDir";
			this.labelDir.Size = new System.Drawing.Size(60, 13);
			this.labelDir.TabIndex = 2;
			this.labelDir.Text = "Default dir:";
			// 
			// textBoxDir
			// 
			this.textBoxDir.Location = new System.Drawing.Point(6, 71);
			this.textBoxDir.Name = "textBoxDir";
			this.textBoxDir.Size = new System.Drawing.Size(188, 20);
			this.textBoxDir.TabIndex = 3;
			// 
			// labelMaxsize
			// 
			this.labelMaxsize.AutoSize = true;
			this.labelMaxsize.Location = new System.Drawing.Point(6, 94);
			this.labelMaxsize.Name = "labelMaxsize";
			this.labelMaxsize.Size = new System.Drawing.Size(52, 13);
			this.labelMaxsize.TabIndex = 4;
			this.labelMaxsize.Text = "Max size:";
			// 
			// textBoxMaxsize
			// 
			this.textBoxMaxsize.Location = new System.Drawing.Point(6, 110);
			this.textBoxMaxsize.Name = "textBoxMaxsize";
			this.textBoxMaxsize.Size = new System.Drawing.Size(90, 20);
			this.textBoxMaxsize.TabIndex = 5;
			// 
			// checkBoxNoleech
			// 
			this.checkBoxNoleech.AutoSize = true;
			this.checkBoxNoleech.Location = new System.Drawing.Point(102, 112);
			this.checkBoxNoleech.Name = "checkBoxNoleech";
			this.checkBoxNoleech.Size = new System.Drawing.Size(88, 17);
			this.checkBoxNoleech.TabIndex = 6;
			this.checkBoxNoleech.Text = "Use noleech";
			this.checkBoxNoleech.UseVisualStyleBackColor = true;
			// 
			// IrcChannelEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(436, 165);
			this.Controls.Add(this.groupBoxAuto);
			this.Controls.Add(this.textBoxBlowkey);
			this.Controls.Add(this.labelBlowkey);
			this.Controls.Add(this.textBoxKey);
			this.Controls.Add(this.labelKey);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Name = "IrcChannelEdit";
			this.Text = "IrcChannelEdit";
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.groupBoxAuto.ResumeLayout(false);
			this.groupBoxAuto.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public IrcChannelEdit()
		{
			InitializeComponent();
		}

		public IrcChannelEdit(IrcChannel entry, bool showAutoFill) : base(entry)
		{
			_entry = entry;
			InitializeComponent();
			if (!showAutoFill)
			{
				this.Controls.Remove(groupBoxAuto);
			}
			// If the entry is null, the first read throws and the catch leaves every box at its
			// default.
			try
			{
				this.textBoxName.Text = ((IrcChannel)_entry).name;
				this.textBoxKey.Text = ((IrcChannel)_entry).key;
				this.textBoxBlowkey.Text = ((IrcChannel)_entry).blowkey;
				this.textBoxSite.Text = ((IrcChannel)_entry).defaultsite;
				this.textBoxDir.Text = ((IrcChannel)_entry).defaultdir;
				this.textBoxMaxsize.Text = ((IrcChannel)_entry).maxsize.ToString();
				this.checkBoxNoleech.Checked = ((IrcChannel)_entry).usenoleech;
			}
			catch(Exception)
			{
			}
		}

		protected override void buttonOk_Click(object sender, EventArgs e)
		{
			// maxsize is converted first, so text such as "" or "12abc" throws before any field is
			// written. The entry then stays unchanged and the dialog stays open, because
			// DialogResult is set only at the end.
			try
			{
				((IrcChannel)_entry).maxsize = System.Convert.ToInt32(this.textBoxMaxsize.Text);
				((IrcChannel)_entry).name = this.textBoxName.Text;
				((IrcChannel)_entry).key = this.textBoxKey.Text;
				((IrcChannel)_entry).blowkey = this.textBoxBlowkey.Text;
				((IrcChannel)_entry).defaultsite = this.textBoxSite.Text;
				((IrcChannel)_entry).defaultdir = this.textBoxDir.Text;
				((IrcChannel)_entry).usenoleech = this.checkBoxNoleech.Checked;
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception)
			{
			}
		}
	}
}
