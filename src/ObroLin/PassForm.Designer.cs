namespace ObroLin
{
	partial class PassForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOk = new System.Windows.Forms.Button();
			this.labelPass1 = new System.Windows.Forms.Label();
			this.textBoxPass1 = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.textBoxPass2 = new System.Windows.Forms.TextBox();
			this.labelPass2 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(12, 119);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// labelPass1
			// 
			this.labelPass1.AutoSize = true;
			this.labelPass1.Location = new System.Drawing.Point(12, 9);
			this.labelPass1.Name = "labelPass1";
			this.labelPass1.Size = new System.Drawing.Size(56, 13);
			this.labelPass1.TabIndex = 1;
			this.labelPass1.Text = "Password:";
			// 
			// textBoxPass1
			// 
			this.textBoxPass1.Location = new System.Drawing.Point(12, 25);
			this.textBoxPass1.Name = "textBoxPass1";
			this.textBoxPass1.PasswordChar = '*';
			this.textBoxPass1.Size = new System.Drawing.Size(165, 20);
			this.textBoxPass1.TabIndex = 2;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::ObroLin.Properties.Resources.pass;
			this.pictureBox1.Location = new System.Drawing.Point(228, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(163, 98);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// textBoxPass2
			// 
			this.textBoxPass2.Location = new System.Drawing.Point(12, 64);
			this.textBoxPass2.Name = "textBoxPass2";
			this.textBoxPass2.PasswordChar = '*';
			this.textBoxPass2.Size = new System.Drawing.Size(165, 20);
			this.textBoxPass2.TabIndex = 5;
			// 
			// labelPass2
			// 
			this.labelPass2.AutoSize = true;
			this.labelPass2.Location = new System.Drawing.Point(12, 48);
			this.labelPass2.Name = "labelPass2";
			this.labelPass2.Size = new System.Drawing.Size(44, 13);
			this.labelPass2.TabIndex = 4;
			this.labelPass2.Text = "Retype:";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(93, 119);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// PassForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(403, 152);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.textBoxPass2);
			this.Controls.Add(this.labelPass2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.textBoxPass1);
			this.Controls.Add(this.labelPass1);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "PassForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter config password";
			this.Shown += new System.EventHandler(this.PassForm_Shown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PassForm_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label labelPass1;
		public System.Windows.Forms.TextBox textBoxPass2;
		public System.Windows.Forms.TextBox textBoxPass1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelPass2;
		private System.Windows.Forms.Button buttonCancel;
	}
}
