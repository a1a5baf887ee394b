/*
 * Asks for a password, optionally with a retyped copy; OK or Enter closes with DialogResult.OK,
 * Cancel with DialogResult.Cancel, and callers read the public text boxes.
 */
using System;
using System.Windows.Forms;

namespace ObroLin
{
	public partial class PassForm : Form
	{
		public PassForm()
		{
			InitializeComponent();
			this.textBoxPass1.Focus();
		}

		public PassForm(bool secondPass)
		{
			InitializeComponent();
			// Without a second pass, the retype box and its label are hidden.
			if(!secondPass)
			{
				textBoxPass2.Visible = false;
				labelPass2.Visible = false;
			}
			this.textBoxPass1.Focus();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void PassForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview lets the form see Enter pressed inside either text box.
			if(e.KeyChar == '\r') this.DialogResult = DialogResult.OK;
		}

		private void PassForm_Shown(object sender, EventArgs e)
		{
			this.textBoxPass1.Focus();
		}
	}
}
