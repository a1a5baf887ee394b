/*
 * Dialog that edits an FtpSectionEntry against a list of known sections. The constructor fills the
 * drop-down with each SectionEntry name and loads the entry's name, sectionname and dir into text
 * boxes. The section-name box is disabled, so it only changes by picking from the drop-down. OK
 * writes all three boxes back into the entry in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	public class SiteSectionConfigEdit : BaseEdit
	{
		private System.ComponentModel.IContainer components;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        private System.Windows.Forms.Label labelChoose;
        private System.Windows.Forms.ComboBox comboBoxChoose;
        private System.Windows.Forms.TextBox textBoxGroupDir;
        private System.Windows.Forms.Label labelGroupDir;
        private System.Windows.Forms.TextBox textBoxFtpSection;
        private System.Windows.Forms.Label labelFtpSection;
        private System.Windows.Forms.TextBox textBoxSection;
        private System.Windows.Forms.Label labelSection;
        /// <summary>
        /// Supplied by the caller and read only in the constructor to fill the drop-down.
        /// </summary>
        private List<BaseEntry> _sectionlist;

        private void InitializeComponent()
        {
            this.labelChoose = new System.Windows.Forms.Label();
            this.comboBoxChoose = new System.Windows.Forms.ComboBox();
            this.textBoxGroupDir = new System.Windows.Forms.TextBox();
            this.labelGroupDir = new System.Windows.Forms.Label();
            this.textBoxFtpSection = new System.Windows.Forms.TextBox();
            this.labelFtpSection = new System.Windows.Forms.Label();
            this.textBoxSection = new System.Windows.Forms.TextBox();
            this.labelSection = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(12, 155);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(93, 155);
            // 
            // labelChoose
            // 
            this.labelChoose.AutoSize = true;
            this.labelChoose.Location = new System.Drawing.Point(263, 9);
            this.labelChoose.Name = "labelChoose";
            this.labelChoose.Size = new System.Drawing.Size(112, 13);
            this.labelChoose.TabIndex = 17;
            this.labelChoose.Text = "Choose section name:";
            // 
            // comboBoxChoose
            // 
            this.comboBoxChoose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChoose.FormattingEnabled = true;
            this.comboBoxChoose.Location = new System.Drawing.Point(266, 24);
            this.comboBoxChoose.Name = "comboBoxChoose";
            this.comboBoxChoose.Size = new System.Drawing.Size(200, 21);
            this.comboBoxChoose.TabIndex = 16;
            this.comboBoxChoose.SelectedIndexChanged += new System.EventHandler(this.comboBoxChoose_SelectedIndexChanged);
            // 
            // textBoxGroupDir
            // 
            this.textBoxGroupDir.Location = new System.Drawing.Point(12, 103);
            this.textBoxGroupDir.Name = "textBoxGroupDir";
            this.textBoxGroupDir.Size = new System.Drawing.Size(248, 20);
            this.textBoxGroupDir.TabIndex = 15;
            // 
            // labelGroupDir
            // 
            this.labelGroupDir.AutoSize = true;
            this.labelGroupDir.Location = new System.Drawing.Point(12, 87);
            this.labelGroupDir.Name = "labelGroupDir";
            this.labelGroupDir.Size = new System.Drawing.Size(53, 13);
            this.labelGroupDir.TabIndex = 14;
            this.labelGroupDir.Text = "Group dir:";
            // 
            // textBoxFtpSection
            // 
            this.textBoxFtpSection.Location = new System.Drawing.Point(12, 64);
            this.textBoxFtpSection.Name = "textBoxFtpSection";
            this.textBoxFtpSection.Size = new System.Drawing.Size(248, 20);
            this.textBoxFtpSection.TabIndex = 13;
            // 
            // labelFtpSection
            // 
            this.labelFtpSection.AutoSize = true;
            this.labelFtpSection.Location = new System.Drawing.Point(12, 48);
            this.labelFtpSection.Name = "labelFtpSection";
            this.labelFtpSection.Size = new System.Drawing.Size(109, 13);
            this.labelFtpSection.TabIndex = 12;
            this.labelFtpSection.Text = "Section name on site:";
            // 
            // textBoxSection
            // 
            this.textBoxSection.Enabled = false;
            this.textBoxSection.Location = new System.Drawing.Point(12, 25);
            this.textBoxSection.Name = "textBoxSection";
            this.textBoxSection.Size = new System.Drawing.Size(248, 20);
            this.textBoxSection.TabIndex = 11;
            // 
            // labelSection
            // 
            this.labelSection.AutoSize = true;
            this.labelSection.Location = new System.Drawing.Point(12, 9);
            this.labelSection.Name = "labelSection";
            this.labelSection.Size = new System.Drawing.Size(75, 13);
            this.labelSection.TabIndex = 10;
            this.labelSection.Text = "Section name:";
            // 
            // SiteSectionConfigEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(493, 190);
            this.Controls.Add(this.labelChoose);
            this.Controls.Add(this.comboBoxChoose);
            this.Controls.Add(this.textBoxGroupDir);
            this.Controls.Add(this.labelGroupDir);
            this.Controls.Add(this.textBoxFtpSection);
            this.Controls.Add(this.labelFtpSection);
            this.Controls.Add(this.textBoxSection);
            this.Controls.Add(this.labelSection);
            this.Name = "SiteSectionConfigEdit";
            this.Text = "SiteSectionConfigEdit";
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.labelSection, 0);
            this.Controls.SetChildIndex(this.textBoxSection, 0);
            this.Controls.SetChildIndex(this.labelFtpSection, 0);
            this.Controls.SetChildIndex(this.textBoxFtpSection, 0);
            this.Controls.SetChildIndex(this.labelGroupDir, 0);
            this.Controls.SetChildIndex(this.textBoxGroupDir, 0);
            this.Controls.SetChildIndex(this.comboBoxChoose, 0);
            this.Controls.SetChildIndex(this.labelChoose, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		public SiteSectionConfigEdit()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Controls are filled after InitializeComponent because they do not exist before it. The
        /// drop-down starts with nothing selected, so the current name appears only in the text
        /// box. An item that is not a SectionEntry throws and skips loading the three fields as
        /// well.
        /// </summary>
        public SiteSectionConfigEdit(FtpSectionEntry entry, List<BaseEntry> sectionlist) : base(entry)
        {
            _entry = entry;
            _sectionlist = sectionlist;
			InitializeComponent();

			try {
                if (_sectionlist != null)
                {
                    comboBoxChoose.Items.Clear();
                    for (int i = 0; i < _sectionlist.Count; i++)
                    {
                        comboBoxChoose.Items.Add(((SectionEntry)_sectionlist[i]).name);
                    }
                }
                textBoxFtpSection.Text = ((FtpSectionEntry)_entry).sectionname;
                textBoxGroupDir.Text = ((FtpSectionEntry)_entry).dir;
                textBoxSection.Text = ((FtpSectionEntry)_entry).name;
			} catch (Exception){
			}

		}

        protected override void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                ((FtpSectionEntry)_entry).sectionname = textBoxFtpSection.Text;
                ((FtpSectionEntry)_entry).dir = textBoxGroupDir.Text;
                ((FtpSectionEntry)_entry).name = textBoxSection.Text;
            }
            catch (Exception)
            {
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The drop-down is a DropDownList, so its Text is either a listed name or empty; the empty
        /// check keeps the current name when no item is selected.
        /// </summary>
        private void comboBoxChoose_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxChoose.Text != "")
            {
                textBoxSection.Text = comboBoxChoose.Text;
            }
        }

    }
}
