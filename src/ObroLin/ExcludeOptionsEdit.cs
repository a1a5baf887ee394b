/*
 * Dialog that edits an exclude-directory entry. The constructor copies the entry's three log
 * flags, its two directory lists and its buffer size into the controls, and OK writes the buffer
 * size and flags back into the same entry object. InitializeComponent creates the controls, so it
 * must run before any control is read or written.
 */
using System;
using System.Windows.Forms;

namespace ObroLin
{
	public class ExcludeOptionsEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;

		private ExcludeCompleteDirEditor excludeCompleteDirEditor1;
		private ExcludeDirListEditor excludeDirListEditor1;
		private CheckBox checkBoxInfo;
		private CheckBox checkBoxWarning;
		private CheckBox checkBoxError;
		private Label labelBuffersize;
		private TextBox textBoxBuffersize;

		public ExcludeOptionsEdit()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Passes the entry to the base and also keeps it in _entry. The controls are filled only
		/// after InitializeComponent, and an exception at any step leaves the later controls at
		/// their designer defaults.
		/// </summary>
		public ExcludeOptionsEdit(BaseList.ExcludeDir entry) 
			: base(entry)
		{
			this._entry = entry;
			InitializeComponent();
			try
			{
				checkBoxError.Checked = entry.showError;
				checkBoxInfo.Checked = entry.showInfo;
				checkBoxWarning.Checked = entry.showWarning;
				excludeCompleteDirEditor1.list = entry.completeexdir;
				excludeDirListEditor1.list = entry.dirlistexdirs;
				textBoxBuffersize.Text = entry.buffersize.ToString();
			}
			catch (Exception) {}
		}

		protected override void buttonOk_Click(object sender, EventArgs e) 
		{
			// The buffer size is written first. Non-numeric or empty text makes Convert.ToInt32
			// throw, so nothing is stored and the dialog stays open.
			try
			{
				((BaseList.ExcludeDir)_entry).buffersize = Convert.ToInt32(textBoxBuffersize.Text);
				((BaseList.ExcludeDir)_entry).showError = checkBoxError.Checked;
				((BaseList.ExcludeDir)_entry).showInfo = checkBoxInfo.Checked;
				((BaseList.ExcludeDir)_entry).showWarning = checkBoxWarning.Checked;
				// Reached only when every write above succeeded, so a modal dialog closes with OK
				// only then.
				DialogResult = DialogResult.OK;
			}
			catch (Exception) {}
		}

		/// <summary>
		/// Bereinigung der verwendeten Ressourcen.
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
			this.excludeCompleteDirEditor1 = new ObroLin.ExcludeCompleteDirEditor();
			this.excludeDirListEditor1 = new ObroLin.ExcludeDirListEditor();
			this.checkBoxInfo = new System.Windows.Forms.CheckBox();
			this.checkBoxWarning = new System.Windows.Forms.CheckBox();
			this.checkBoxError = new System.Windows.Forms.CheckBox();
			this.labelBuffersize = new System.Windows.Forms.Label();
			this.textBoxBuffersize = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 310);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(93, 310);
			// 
			// excludeCompleteDirEditor1
			// 
			this.excludeCompleteDirEditor1.caption = "ExcludeCompleteDirList";
			this.excludeCompleteDirEditor1.list = null;
			this.excludeCompleteDirEditor1.Location = new System.Drawing.Point(217, 12);
			this.excludeCompleteDirEditor1.Name = "excludeCompleteDirEditor1";
			this.excludeCompleteDirEditor1.Size = new System.Drawing.Size(295, 299);
			this.excludeCompleteDirEditor1.TabIndex = 5;
			// 
			// excludeDirListEditor1
			// 
			this.excludeDirListEditor1.caption = "ExcludeDirListList";
			this.excludeDirListEditor1.list = null;
			this.excludeDirListEditor1.Location = new System.Drawing.Point(518, 12);
			this.excludeDirListEditor1.Name = "excludeDirListEditor1";
			this.excludeDirListEditor1.Size = new System.Drawing.Size(295, 299);
			this.excludeDirListEditor1.TabIndex = 6;
			// 
			// checkBoxInfo
			// 
			this.checkBoxInfo.AutoSize = true;
			this.checkBoxInfo.Location = new System.Drawing.Point(12, 12);
			this.checkBoxInfo.Name = "checkBoxInfo";
			this.checkBoxInfo.Size = new System.Drawing.Size(139, 17);
			this.checkBoxInfo.TabIndex = 7;
			this.checkBoxInfo.Text = "Show infos in debug log";
			this.checkBoxInfo.UseVisualStyleBackColor = true;
			// 
			// checkBoxWarning
			// 
			this.checkBoxWarning.AutoSize = true;
			this.checkBoxWarning.Location = new System.Drawing.Point(12, 35);
			this.checkBoxWarning.Name = "checkBoxWarning";
			this.checkBoxWarning.Size = new System.Drawing.Size(159, 17);
			this.checkBoxWarning.TabIndex = 8;
			this.checkBoxWarning.Text = "Show warnings in debug log";
			this.checkBoxWarning.UseVisualStyleBackColor = true;
			// 
			// checkBoxError
			// 
			this.checkBoxError.AutoSize = true;
			this.checkBoxError.Location = new System.Drawing.Point(12, 58);
			this.checkBoxError.Name = "checkBoxError";
			this.checkBoxError.Size = new System.Drawing.Size(143, 17);
			this.checkBoxError.TabIndex = 9;
			this.checkBoxError.Text = "Show errors in debug log";
			this.checkBoxError.UseVisualStyleBackColor = true;
			// 
			// labelBuffersize
			// 
			this.labelBuffersize.AutoSize = true;
			this.labelBuffersize.Location = new System.Drawing.Point(12, 93);
			this.labelBuffersize.Name = "labelBuffersize";
			this.labelBuffersize.Size = new System.Drawing.Size(56, 13);
			this.labelBuffersize.TabIndex = 10;
			this.labelBuffersize.Text = "Buffersize:";
			// 
			// textBoxBuffersize
			// 
			this.textBoxBuffersize.Location = new System.Drawing.Point(12, 109);
			this.textBoxBuffersize.Name = "textBoxBuffersize";
			this.textBoxBuffersize.Size = new System.Drawing.Size(100, 20);
			this.textBoxBuffersize.TabIndex = 11;
			// 
			// ExcludeOptionsEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(825, 343);
			this.Controls.Add(this.textBoxBuffersize);
			this.Controls.Add(this.labelBuffersize);
			this.Controls.Add(this.checkBoxError);
			this.Controls.Add(this.checkBoxWarning);
			this.Controls.Add(this.excludeDirListEditor1);
			this.Controls.Add(this.excludeCompleteDirEditor1);
			this.Controls.Add(this.checkBoxInfo);
			this.Name = "ExcludeOptionsEdit";
			this.Text = "Advanced options";
			this.Controls.SetChildIndex(this.checkBoxInfo, 0);
			this.Controls.SetChildIndex(this.excludeCompleteDirEditor1, 0);
			this.Controls.SetChildIndex(this.excludeDirListEditor1, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.checkBoxWarning, 0);
			this.Controls.SetChildIndex(this.checkBoxError, 0);
			this.Controls.SetChildIndex(this.labelBuffersize, 0);
			this.Controls.SetChildIndex(this.textBoxBuffersize, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
