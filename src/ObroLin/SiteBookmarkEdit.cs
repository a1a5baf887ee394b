/*
 * A WinForms dialog that edits one FtpEntry. The four-argument constructor copies the entry's
 * strings, flags and login timeout into text and check boxes, hands its lists to three list editor
 * controls, and fills the proxy combo from the supplied Socks5Entry list. Nothing is written back
 * until OK: buttonOk_Click copies every control value onto the same entry object, calls
 * WriteSocks5Choice to copy the chosen proxy's connection fields, and only then sets DialogResult
 * to OK. The showAutoFill flag decides which one of the pre settings and auto fill tabs stays in
 * the tab control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseList;

namespace ObroLin {
    /// <summary>
    /// Dialog that edits one FtpEntry in place; text and check fields and the proxy choice are
    /// copied back only in buttonOk_Click.
    /// </summary>
    public class SiteBookmarkEdit : BaseEdit {
        #region Constructors

        /// <summary>
        /// Only builds the controls; no entry is loaded into them, and the proxy combo stays empty.
        /// </summary>
        public SiteBookmarkEdit() {
            InitializeComponent();
        }

        public SiteBookmarkEdit(FtpEntry entry, List<BaseEntry> sectionlist, List<BaseEntry> socks5list,
                                bool showAutoFill) : base(entry) {
            _entry = entry;
            _sectionlist = sectionlist;
            _socks5list = socks5list;
            InitializeComponent();
            // Exactly one of the two tabs is removed: true keeps "Auto fill settings" and drops
            // "Pre settings", false does the reverse.
            if (showAutoFill) {
                tabControlMain.TabPages.Remove(tabPagePre);
            } else {
                tabControlMain.TabPages.Remove(tabPageAuto);
            }
            try {
                textBoxFtpName.Text = ((FtpEntry)_entry).name;
                textBoxFtpnotfound.Text = ((FtpEntry)_entry).notfound;
                textBoxFtppass.Text = ((FtpEntry)_entry).userpass;
                textBoxFtpsearchregexp.Text = ((FtpEntry)_entry).searchregexp;
                comboBoxSockslist.Items.Clear();
                // "NONE" is always item 0, and WriteSocks5Choice matches this exact text to
                // clear every proxy field on the entry.
                comboBoxSockslist.Items.Add("NONE");
                // Item i + 1 in the combo shows socks5list[i], because "NONE" sits at index 0.
                // WriteSocks5Choice matches by name, not by index.
                for (int i = 0; i < socks5list.Count; i++) {
                    comboBoxSockslist.Items.Add(((Socks5Entry)socks5list[i]).name);
                }
                // No combo item is selected here, so the proxy fields stored on the entry stay as
                // they are until the user picks one and presses OK; the read-only box shows the
                // stored name instead.
                textBoxCurrentSocks5.Text = ((FtpEntry)_entry).socks5name;
                textBoxFtptype.Text = ((FtpEntry)_entry).type;
                textBoxFtpuser.Text = ((FtpEntry)_entry).username;
                textBoxircnet.Text = ((FtpEntry)_entry).ircnet;
                textBoxprecmd.Text = ((FtpEntry)_entry).precmd;
                textBoxCompleteMsg.Text = ((FtpEntry)_entry).completestring;
                textBoxIncompleteMsg.Text = ((FtpEntry)_entry).incompletestring;
                textBoxRelInfoFile.Text = ((FtpEntry)_entry).reltrackfile;
                checkBoxFtpControlssl.Checked = ((FtpEntry)_entry).controlssl;
                checkBoxFtpdatassl.Checked = ((FtpEntry)_entry).datassl;
                checkBoxFtpdirlistssl.Checked = ((FtpEntry)_entry).dirlistssl;
                checkBoxFtpfxpssl.Checked = ((FtpEntry)_entry).fxpssl;
                checkBoxFtpLeech.Checked = ((FtpEntry)_entry).leechslot;
                checkBoxInvite.Checked = ((FtpEntry)_entry).needinvite;
                checkBoxStatl.Checked = ((FtpEntry)_entry).usestat;
                checkBoxWorking.Checked = ((FtpEntry)_entry).working;
                checkBoxCompleteIsDir.Checked = ((FtpEntry)_entry).iscompletedir;
                // Written as decimal text so the Convert.ToInt32 in buttonOk_Click reads it back:
                // a stored 30 shows as "30" and returns as 30.
                textBoxloginTimeout.Text = ((FtpEntry)_entry).logintimeout.ToString();
                siteEntryEditor1.list = ((FtpEntry)_entry).entrylist;
                searchPathEditor1.list = ((FtpEntry)_entry).pathlist;
                // The section editor gets both the entry's own section list and the full section
                // list passed in.
                siteSectionConfigEditor1.list = entry.sectionlist;
                siteSectionConfigEditor1.sectionlist = sectionlist;
            } catch (Exception) {
            }
        }

        #endregion Constructors

        /// <summary>
        /// Copies every text and check field back onto the entry, then the chosen proxy through
        /// WriteSocks5Choice.
        /// </summary>
        protected override void buttonOk_Click(object sender, EventArgs e) {
            // The timeout is parsed first, so text such as "abc" or an empty box throws
            // FormatException before any field is assigned. The entry then stays untouched and
            // DialogResult is not set.
            try {
                ((FtpEntry)_entry).logintimeout = Convert.ToInt32(textBoxloginTimeout.Text);
                ((FtpEntry)_entry).name = textBoxFtpName.Text;
                ((FtpEntry)_entry).notfound = textBoxFtpnotfound.Text;
                ((FtpEntry)_entry).userpass = textBoxFtppass.Text;
                ((FtpEntry)_entry).searchregexp = textBoxFtpsearchregexp.Text;
                ((FtpEntry)_entry).type = textBoxFtptype.Text;
                ((FtpEntry)_entry).username = textBoxFtpuser.Text;
                ((FtpEntry)_entry).ircnet = textBoxircnet.Text;
                ((FtpEntry)_entry).precmd = textBoxprecmd.Text;
                ((FtpEntry)_entry).completestring = textBoxCompleteMsg.Text;
                ((FtpEntry)_entry).incompletestring = textBoxIncompleteMsg.Text;
                ((FtpEntry)_entry).reltrackfile = textBoxRelInfoFile.Text;
                ((FtpEntry)_entry).controlssl = checkBoxFtpControlssl.Checked;
                ((FtpEntry)_entry).datassl = checkBoxFtpdatassl.Checked;
                ((FtpEntry)_entry).dirlistssl = checkBoxFtpdirlistssl.Checked;
                ((FtpEntry)_entry).fxpssl = checkBoxFtpfxpssl.Checked;
                ((FtpEntry)_entry).leechslot = checkBoxFtpLeech.Checked;
                ((FtpEntry)_entry).needinvite = checkBoxInvite.Checked;
                ((FtpEntry)_entry).usestat = checkBoxStatl.Checked;
                ((FtpEntry)_entry).working = checkBoxWorking.Checked;
                ((FtpEntry)_entry).iscompletedir = checkBoxCompleteIsDir.Checked;
                // The proxy is written after the plain fields and before the result, so the entry
                // is complete when OK is reported.
                WriteSocks5Choice();
                // Set last, so OK is reported only when every assignment above succeeded. On a
                // form shown with ShowDialog, setting this closes it.
                DialogResult = DialogResult.OK;
            } catch (Exception) {
            }
        }

        #region Eventhandlers

        /// <summary>
        /// Writes the chosen proxy onto the entry; buttonOk_Click calls it, so Cancel leaves the
        /// entry as it was.
        /// </summary>
        private void WriteSocks5Choice() {
            try {
                // The combo is a DropDownList, so Text is either an item or empty when nothing was
                // picked. Empty falls to the else branch, where no proxy name matches, so the
                // stored proxy fields stay unchanged.
                if (comboBoxSockslist.Text == "NONE") {
                    ((FtpEntry)_entry).socks5name = "NONE";
                    ((FtpEntry)_entry).usesocks = false;
                    ((FtpEntry)_entry).socks5ip = "";
                    ((FtpEntry)_entry).socks5port = 0;
                    ((FtpEntry)_entry).socks5user = "";
                    ((FtpEntry)_entry).socks5pass = "";
                    ((FtpEntry)_entry).socks5ssl = false;
                    // Refreshes the read-only box so it shows the choice just saved.
                    textBoxCurrentSocks5.Text = comboBoxSockslist.Text;
                } else {
                    // The loop does not stop at the first match. If two proxies share a name, the
                    // last one in the list wins.
                    for (int i = 0; i < _socks5list.Count; i++) {
                        // Names are compared with exact, case-sensitive string equality.
                        if (((Socks5Entry)_socks5list[i]).name == comboBoxSockslist.Text) {
                            ((FtpEntry)_entry).socks5name = comboBoxSockslist.Text;
                            ((FtpEntry)_entry).usesocks = true;
                            ((FtpEntry)_entry).socks5ip = ((Socks5Entry)_socks5list[i]).ip;
                            ((FtpEntry)_entry).socks5port = ((Socks5Entry)_socks5list[i]).port;
                            ((FtpEntry)_entry).socks5user = ((Socks5Entry)_socks5list[i]).username;
                            ((FtpEntry)_entry).socks5pass = ((Socks5Entry)_socks5list[i]).userpass;
                            ((FtpEntry)_entry).socks5ssl = ((Socks5Entry)_socks5list[i]).usessl;
                            // Only a matched name updates the display; an unmatched choice leaves
                            // the box showing the old name.
                            textBoxCurrentSocks5.Text = comboBoxSockslist.Text;
                        }
                    }
                }
            } catch (Exception) {
            }
        }

        private void siteSectionConfigEditor1_OnListChanged(object sender, EventArgs e) {
        }

        private void siteEntryEditor1_OnListChanged(object sender, EventArgs e) {
        }

        private void searchPathEditor1_OnListChanged(object sender, EventArgs e) {
        }

        #endregion Eventhandlers

        #region Property

        /// <summary>
        /// Kept from the constructor; _socks5list is searched again each time Ok is pressed.
        /// </summary>
        private List<BaseEntry> _sectionlist;
        private List<BaseEntry> _socks5list;

        #endregion Property

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The base class still releases its own resources after the designer container is
            // disposed.
            base.Dispose(disposing);
        }

        private TabControl tabControlMain;
        private TabPage tabPageMain;
        private CheckBox checkBoxCompleteIsDir;
        private TextBox textBoxIncompleteMsg;
        private Label labelIncomplete;
        private TextBox textBoxCompleteMsg;
        private Label labelComplete;
        private CheckBox checkBoxStatl;
        private TextBox textBoxFtpsearchregexp;
        private Label labelFtpsearchregexp;
        private TextBox textBoxFtpnotfound;
        private Label labelFtpnotfound;
        /// <summary>
        /// PasswordChar masks what is shown, but Text still holds and returns the plain password.
        /// </summary>
        private TextBox textBoxFtppass;
        private Label labelFtppass;
        private TextBox textBoxFtpuser;
        private Label labelFtpuser;
        private TextBox textBoxFtptype;
        private Label labelFtptype;
        private TextBox textBoxFtpName;
        private Label labelName;
        private TabPage tabPageSsl;
        /// <summary>
        /// Disabled in the designer, so the user cannot edit it. Only the constructor and
        /// WriteSocks5Choice set its text.
        /// </summary>
        private TextBox textBoxCurrentSocks5;
        private Label labelCurrent;
        private Label labelSocks;
        /// <summary>
        /// DropDownList style forbids typed text, which keeps the name comparison in
        /// WriteSocks5Choice limited to listed names or empty.
        /// </summary>
        private ComboBox comboBoxSockslist;
        private CheckBox checkBoxFtpfxpssl;
        private CheckBox checkBoxFtpdatassl;
        private CheckBox checkBoxFtpdirlistssl;
        private CheckBox checkBoxFtpControlssl;
        private TabPage tabPageEntrys;
        private SiteEntryEditor siteEntryEditor1;
        /// <summary>
        /// The constructor removes this page when showAutoFill is true.
        /// </summary>
        private TabPage tabPagePre;
        private SiteSectionConfigEditor siteSectionConfigEditor1;
        private TextBox textBoxprecmd;
        private Label labelprecmd;
        /// <summary>
        /// The constructor removes this page when showAutoFill is false.
        /// </summary>
        private TabPage tabPageAuto;
        private TabPage tabPageAdvanced;
        private SearchPathEditor searchPathEditor1;
        private TextBox textBoxRelInfoFile;
        private Label labelRelFile;
        private TextBox textBoxircnet;
        private Label labelircnet;
        private CheckBox checkBoxInvite;
        private CheckBox checkBoxWorking;
        private CheckBox checkBoxFtpLeech;
        private RichTextBox richTextBoxPreDesc;
        /// <summary>
        /// Free text; buttonOk_Click accepts only what Convert.ToInt32 can parse into an int.
        /// </summary>
        private TextBox textBoxloginTimeout;
        private Label labelloginTimeout;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.checkBoxCompleteIsDir = new System.Windows.Forms.CheckBox();
            this.textBoxIncompleteMsg = new System.Windows.Forms.TextBox();
            this.labelIncomplete = new System.Windows.Forms.Label();
            this.textBoxCompleteMsg = new System.Windows.Forms.TextBox();
            this.labelComplete = new System.Windows.Forms.Label();
            this.checkBoxStatl = new System.Windows.Forms.CheckBox();
            this.textBoxFtpsearchregexp = new System.Windows.Forms.TextBox();
            this.labelFtpsearchregexp = new System.Windows.Forms.Label();
            this.textBoxFtpnotfound = new System.Windows.Forms.TextBox();
            this.labelFtpnotfound = new System.Windows.Forms.Label();
            this.textBoxFtppass = new System.Windows.Forms.TextBox();
            this.labelFtppass = new System.Windows.Forms.Label();
            this.textBoxFtpuser = new System.Windows.Forms.TextBox();
            this.labelFtpuser = new System.Windows.Forms.Label();
            this.textBoxFtptype = new System.Windows.Forms.TextBox();
            this.labelFtptype = new System.Windows.Forms.Label();
            this.textBoxFtpName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.tabPageSsl = new System.Windows.Forms.TabPage();
            this.textBoxCurrentSocks5 = new System.Windows.Forms.TextBox();
            this.labelCurrent = new System.Windows.Forms.Label();
            this.labelSocks = new System.Windows.Forms.Label();
            this.comboBoxSockslist = new System.Windows.Forms.ComboBox();
            this.checkBoxFtpfxpssl = new System.Windows.Forms.CheckBox();
            this.checkBoxFtpdatassl = new System.Windows.Forms.CheckBox();
            this.checkBoxFtpdirlistssl = new System.Windows.Forms.CheckBox();
            this.checkBoxFtpControlssl = new System.Windows.Forms.CheckBox();
            this.tabPageEntrys = new System.Windows.Forms.TabPage();
            this.siteEntryEditor1 = new ObroLin.SiteEntryEditor();
            this.tabPagePre = new System.Windows.Forms.TabPage();
            this.richTextBoxPreDesc = new System.Windows.Forms.RichTextBox();
            this.textBoxprecmd = new System.Windows.Forms.TextBox();
            this.labelprecmd = new System.Windows.Forms.Label();
            this.siteSectionConfigEditor1 = new ObroLin.SiteSectionConfigEditor();
            this.tabPageAuto = new System.Windows.Forms.TabPage();
            this.textBoxRelInfoFile = new System.Windows.Forms.TextBox();
            this.labelRelFile = new System.Windows.Forms.Label();
            this.searchPathEditor1 = new ObroLin.SearchPathEditor();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.textBoxloginTimeout = new System.Windows.Forms.TextBox();
            this.labelloginTimeout = new System.Windows.Forms.Label();
            this.checkBoxWorking = new System.Windows.Forms.CheckBox();
            this.checkBoxFtpLeech = new System.Windows.Forms.CheckBox();
            this.textBoxircnet = new System.Windows.Forms.TextBox();
            this.labelircnet = new System.Windows.Forms.Label();
            this.checkBoxInvite = new System.Windows.Forms.CheckBox();
            this.tabControlMain.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tabPageSsl.SuspendLayout();
            this.tabPageEntrys.SuspendLayout();
            this.tabPagePre.SuspendLayout();
            this.tabPageAuto.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(16, 369);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(97, 369);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageMain);
            this.tabControlMain.Controls.Add(this.tabPageSsl);
            this.tabControlMain.Controls.Add(this.tabPageEntrys);
            this.tabControlMain.Controls.Add(this.tabPagePre);
            this.tabControlMain.Controls.Add(this.tabPageAuto);
            this.tabControlMain.Controls.Add(this.tabPageAdvanced);
            this.tabControlMain.Location = new System.Drawing.Point(12, 12);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(731, 351);
            this.tabControlMain.TabIndex = 5;
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.Add(this.checkBoxCompleteIsDir);
            this.tabPageMain.Controls.Add(this.textBoxIncompleteMsg);
            this.tabPageMain.Controls.Add(this.labelIncomplete);
            this.tabPageMain.Controls.Add(this.textBoxCompleteMsg);
            this.tabPageMain.Controls.Add(this.labelComplete);
            this.tabPageMain.Controls.Add(this.checkBoxStatl);
            this.tabPageMain.Controls.Add(this.textBoxFtpsearchregexp);
            this.tabPageMain.Controls.Add(this.labelFtpsearchregexp);
            this.tabPageMain.Controls.Add(this.textBoxFtpnotfound);
            this.tabPageMain.Controls.Add(this.labelFtpnotfound);
            this.tabPageMain.Controls.Add(this.textBoxFtppass);
            this.tabPageMain.Controls.Add(this.labelFtppass);
            this.tabPageMain.Controls.Add(this.textBoxFtpuser);
            this.tabPageMain.Controls.Add(this.labelFtpuser);
            this.tabPageMain.Controls.Add(this.textBoxFtptype);
            this.tabPageMain.Controls.Add(this.labelFtptype);
            this.tabPageMain.Controls.Add(this.textBoxFtpName);
            this.tabPageMain.Controls.Add(this.labelName);
            this.tabPageMain.Location = new System.Drawing.Point(4, 22);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMain.Size = new System.Drawing.Size(723, 325);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Main config";
            this.tabPageMain.UseVisualStyleBackColor = true;
            // 
            // checkBoxCompleteIsDir
            // 
            this.checkBoxCompleteIsDir.AutoSize = true;
            this.checkBoxCompleteIsDir.Location = new System.Drawing.Point(290, 162);
            this.checkBoxCompleteIsDir.Name = "checkBoxCompleteIsDir";
            this.checkBoxCompleteIsDir.Size = new System.Drawing.Size(183, 17);
            this.checkBoxCompleteIsDir.TabIndex = 135;
            this.checkBoxCompleteIsDir.Text = "Complete message is dir (else file)";
            this.checkBoxCompleteIsDir.UseVisualStyleBackColor = true;
            // 
            // textBoxIncompleteMsg
            // 
            this.textBoxIncompleteMsg.Location = new System.Drawing.Point(290, 136);
            this.textBoxIncompleteMsg.Name = "textBoxIncompleteMsg";
            this.textBoxIncompleteMsg.Size = new System.Drawing.Size(382, 20);
            this.textBoxIncompleteMsg.TabIndex = 134;
            // 
            // labelIncomplete
            // 
            this.labelIncomplete.AutoSize = true;
            this.labelIncomplete.Location = new System.Drawing.Point(290, 120);
            this.labelIncomplete.Name = "labelIncomplete";
            this.labelIncomplete.Size = new System.Drawing.Size(112, 13);
            this.labelIncomplete.TabIndex = 133;
            this.labelIncomplete.Text = "Dir incomplete regexp:";
            // 
            // textBoxCompleteMsg
            // 
            this.textBoxCompleteMsg.Location = new System.Drawing.Point(290, 97);
            this.textBoxCompleteMsg.Name = "textBoxCompleteMsg";
            this.textBoxCompleteMsg.Size = new System.Drawing.Size(382, 20);
            this.textBoxCompleteMsg.TabIndex = 132;
            // 
            // labelComplete
            // 
            this.labelComplete.AutoSize = true;
            this.labelComplete.Location = new System.Drawing.Point(290, 81);
            this.labelComplete.Name = "labelComplete";
            this.labelComplete.Size = new System.Drawing.Size(104, 13);
            this.labelComplete.TabIndex = 131;
            this.labelComplete.Text = "Dir complete regexp:";
            // 
            // checkBoxStatl
            // 
            this.checkBoxStatl.AutoSize = true;
            this.checkBoxStatl.Location = new System.Drawing.Point(6, 162);
            this.checkBoxStatl.Name = "checkBoxStatl";
            this.checkBoxStatl.Size = new System.Drawing.Size(84, 17);
            this.checkBoxStatl.TabIndex = 127;
            this.checkBoxStatl.Text = "Use STAT -l";
            this.checkBoxStatl.UseVisualStyleBackColor = true;
            // 
            // textBoxFtpsearchregexp
            // 
            this.textBoxFtpsearchregexp.Location = new System.Drawing.Point(290, 58);
            this.textBoxFtpsearchregexp.Name = "textBoxFtpsearchregexp";
            this.textBoxFtpsearchregexp.Size = new System.Drawing.Size(382, 20);
            this.textBoxFtpsearchregexp.TabIndex = 117;
            // 
            // labelFtpsearchregexp
            // 
            this.labelFtpsearchregexp.AutoSize = true;
            this.labelFtpsearchregexp.Location = new System.Drawing.Point(290, 42);
            this.labelFtpsearchregexp.Name = "labelFtpsearchregexp";
            this.labelFtpsearchregexp.Size = new System.Drawing.Size(112, 13);
            this.labelFtpsearchregexp.TabIndex = 116;
            this.labelFtpsearchregexp.Text = "Search found reg exp:";
            // 
            // textBoxFtpnotfound
            // 
            this.textBoxFtpnotfound.Location = new System.Drawing.Point(290, 19);
            this.textBoxFtpnotfound.Name = "textBoxFtpnotfound";
            this.textBoxFtpnotfound.Size = new System.Drawing.Size(382, 20);
            this.textBoxFtpnotfound.TabIndex = 115;
            // 
            // labelFtpnotfound
            // 
            this.labelFtpnotfound.AutoSize = true;
            this.labelFtpnotfound.Location = new System.Drawing.Point(290, 3);
            this.labelFtpnotfound.Name = "labelFtpnotfound";
            this.labelFtpnotfound.Size = new System.Drawing.Size(120, 13);
            this.labelFtpnotfound.TabIndex = 114;
            this.labelFtpnotfound.Text = "Search not found string:";
            // 
            // textBoxFtppass
            // 
            this.textBoxFtppass.Location = new System.Drawing.Point(6, 136);
            this.textBoxFtppass.Name = "textBoxFtppass";
            this.textBoxFtppass.PasswordChar = '*';
            this.textBoxFtppass.Size = new System.Drawing.Size(188, 20);
            this.textBoxFtppass.TabIndex = 113;
            // 
            // labelFtppass
            // 
            this.labelFtppass.AutoSize = true;
            this.labelFtppass.Location = new System.Drawing.Point(6, 120);
            this.labelFtppass.Name = "labelFtppass";
            this.labelFtppass.Size = new System.Drawing.Size(73, 13);
            this.labelFtppass.TabIndex = 112;
            this.labelFtppass.Text = "Ftp password:";
            // 
            // textBoxFtpuser
            // 
            this.textBoxFtpuser.Location = new System.Drawing.Point(6, 97);
            this.textBoxFtpuser.Name = "textBoxFtpuser";
            this.textBoxFtpuser.Size = new System.Drawing.Size(188, 20);
            this.textBoxFtpuser.TabIndex = 111;
            // 
            // labelFtpuser
            // 
            this.labelFtpuser.AutoSize = true;
            this.labelFtpuser.Location = new System.Drawing.Point(6, 81);
            this.labelFtpuser.Name = "labelFtpuser";
            this.labelFtpuser.Size = new System.Drawing.Size(74, 13);
            this.labelFtpuser.TabIndex = 110;
            this.labelFtpuser.Text = "Ftp username:";
            // 
            // textBoxFtptype
            // 
            this.textBoxFtptype.Location = new System.Drawing.Point(6, 58);
            this.textBoxFtptype.Name = "textBoxFtptype";
            this.textBoxFtptype.Size = new System.Drawing.Size(188, 20);
            this.textBoxFtptype.TabIndex = 109;
            // 
            // labelFtptype
            // 
            this.labelFtptype.AutoSize = true;
            this.labelFtptype.Location = new System.Drawing.Point(6, 42);
            this.labelFtptype.Name = "labelFtptype";
            this.labelFtptype.Size = new System.Drawing.Size(96, 13);
            this.labelFtptype.TabIndex = 108;
            this.labelFtptype.Text = "Ftp type/comment:";
            // 
            // textBoxFtpName
            // 
            this.textBoxFtpName.Location = new System.Drawing.Point(6, 19);
            this.textBoxFtpName.Name = "textBoxFtpName";
            this.textBoxFtpName.Size = new System.Drawing.Size(188, 20);
            this.textBoxFtpName.TabIndex = 99;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(6, 3);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(54, 13);
            this.labelName.TabIndex = 98;
            this.labelName.Text = "Sitename:";
            // 
            // tabPageSsl
            // 
            this.tabPageSsl.Controls.Add(this.textBoxCurrentSocks5);
            this.tabPageSsl.Controls.Add(this.labelCurrent);
            this.tabPageSsl.Controls.Add(this.labelSocks);
            this.tabPageSsl.Controls.Add(this.comboBoxSockslist);
            this.tabPageSsl.Controls.Add(this.checkBoxFtpfxpssl);
            this.tabPageSsl.Controls.Add(this.checkBoxFtpdatassl);
            this.tabPageSsl.Controls.Add(this.checkBoxFtpdirlistssl);
            this.tabPageSsl.Controls.Add(this.checkBoxFtpControlssl);
            this.tabPageSsl.Location = new System.Drawing.Point(4, 22);
            this.tabPageSsl.Name = "tabPageSsl";
            this.tabPageSsl.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSsl.Size = new System.Drawing.Size(723, 325);
            this.tabPageSsl.TabIndex = 1;
            this.tabPageSsl.Text = "SSL & Socks5";
            this.tabPageSsl.UseVisualStyleBackColor = true;
            // 
            // textBoxCurrentSocks5
            // 
            this.textBoxCurrentSocks5.Enabled = false;
            this.textBoxCurrentSocks5.Location = new System.Drawing.Point(6, 69);
            this.textBoxCurrentSocks5.Name = "textBoxCurrentSocks5";
            this.textBoxCurrentSocks5.Size = new System.Drawing.Size(121, 20);
            this.textBoxCurrentSocks5.TabIndex = 134;
            // 
            // labelCurrent
            // 
            this.labelCurrent.AutoSize = true;
            this.labelCurrent.Location = new System.Drawing.Point(6, 53);
            this.labelCurrent.Name = "labelCurrent";
            this.labelCurrent.Size = new System.Drawing.Size(81, 13);
            this.labelCurrent.TabIndex = 133;
            this.labelCurrent.Text = "Current socks5:";
            // 
            // labelSocks
            // 
            this.labelSocks.AutoSize = true;
            this.labelSocks.Location = new System.Drawing.Point(6, 13);
            this.labelSocks.Name = "labelSocks";
            this.labelSocks.Size = new System.Drawing.Size(46, 13);
            this.labelSocks.TabIndex = 132;
            this.labelSocks.Text = "Socks5:";
            // 
            // comboBoxSockslist
            // 
            this.comboBoxSockslist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSockslist.FormattingEnabled = true;
            this.comboBoxSockslist.Location = new System.Drawing.Point(6, 29);
            this.comboBoxSockslist.Name = "comboBoxSockslist";
            this.comboBoxSockslist.Size = new System.Drawing.Size(121, 21);
            this.comboBoxSockslist.TabIndex = 131;
            // 
            // checkBoxFtpfxpssl
            // 
            this.checkBoxFtpfxpssl.AutoSize = true;
            this.checkBoxFtpfxpssl.Location = new System.Drawing.Point(199, 72);
            this.checkBoxFtpfxpssl.Name = "checkBoxFtpfxpssl";
            this.checkBoxFtpfxpssl.Size = new System.Drawing.Size(58, 17);
            this.checkBoxFtpfxpssl.TabIndex = 130;
            this.checkBoxFtpfxpssl.Text = "Fxp ssl";
            this.checkBoxFtpfxpssl.UseVisualStyleBackColor = true;
            // 
            // checkBoxFtpdatassl
            // 
            this.checkBoxFtpdatassl.AutoSize = true;
            this.checkBoxFtpdatassl.Location = new System.Drawing.Point(199, 33);
            this.checkBoxFtpdatassl.Name = "checkBoxFtpdatassl";
            this.checkBoxFtpdatassl.Size = new System.Drawing.Size(64, 17);
            this.checkBoxFtpdatassl.TabIndex = 129;
            this.checkBoxFtpdatassl.Text = "Data ssl";
            this.checkBoxFtpdatassl.UseVisualStyleBackColor = true;
            // 
            // checkBoxFtpdirlistssl
            // 
            this.checkBoxFtpdirlistssl.AutoSize = true;
            this.checkBoxFtpdirlistssl.Location = new System.Drawing.Point(199, 13);
            this.checkBoxFtpdirlistssl.Name = "checkBoxFtpdirlistssl";
            this.checkBoxFtpdirlistssl.Size = new System.Drawing.Size(66, 17);
            this.checkBoxFtpdirlistssl.TabIndex = 128;
            this.checkBoxFtpdirlistssl.Text = "Dirlist ssl";
            this.checkBoxFtpdirlistssl.UseVisualStyleBackColor = true;
            // 
            // checkBoxFtpControlssl
            // 
            this.checkBoxFtpControlssl.AutoSize = true;
            this.checkBoxFtpControlssl.Location = new System.Drawing.Point(199, 52);
            this.checkBoxFtpControlssl.Name = "checkBoxFtpControlssl";
            this.checkBoxFtpControlssl.Size = new System.Drawing.Size(74, 17);
            this.checkBoxFtpControlssl.TabIndex = 127;
            this.checkBoxFtpControlssl.Text = "Control ssl";
            this.checkBoxFtpControlssl.UseVisualStyleBackColor = true;
            // 
            // tabPageEntrys
            // 
            this.tabPageEntrys.Controls.Add(this.siteEntryEditor1);
            this.tabPageEntrys.Location = new System.Drawing.Point(4, 22);
            this.tabPageEntrys.Name = "tabPageEntrys";
            this.tabPageEntrys.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEntrys.Size = new System.Drawing.Size(723, 325);
            this.tabPageEntrys.TabIndex = 2;
            this.tabPageEntrys.Text = "Entrys";
            this.tabPageEntrys.UseVisualStyleBackColor = true;
            // 
            // siteEntryEditor1
            // 
            this.siteEntryEditor1.caption = "Bnclist";
            this.siteEntryEditor1.list = null;
            this.siteEntryEditor1.Location = new System.Drawing.Point(6, 6);
            this.siteEntryEditor1.Name = "siteEntryEditor1";
            this.siteEntryEditor1.Size = new System.Drawing.Size(295, 299);
            this.siteEntryEditor1.TabIndex = 99;
            this.siteEntryEditor1.OnListChanged += new ObroLin.BaseEditor.OnListChangedEventHandler(this.siteEntryEditor1_OnListChanged);
            // 
            // tabPagePre
            // 
            this.tabPagePre.Controls.Add(this.richTextBoxPreDesc);
            this.tabPagePre.Controls.Add(this.textBoxprecmd);
            this.tabPagePre.Controls.Add(this.labelprecmd);
            this.tabPagePre.Controls.Add(this.siteSectionConfigEditor1);
            this.tabPagePre.Location = new System.Drawing.Point(4, 22);
            this.tabPagePre.Name = "tabPagePre";
            this.tabPagePre.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePre.Size = new System.Drawing.Size(723, 325);
            this.tabPagePre.TabIndex = 3;
            this.tabPagePre.Text = "Pre settings";
            this.tabPagePre.UseVisualStyleBackColor = true;
            // 
            // richTextBoxPreDesc
            // 
            this.richTextBoxPreDesc.Enabled = false;
            this.richTextBoxPreDesc.Location = new System.Drawing.Point(307, 48);
            this.richTextBoxPreDesc.Name = "richTextBoxPreDesc";
            this.richTextBoxPreDesc.Size = new System.Drawing.Size(188, 57);
            this.richTextBoxPreDesc.TabIndex = 133;
            this.richTextBoxPreDesc.Text = "Cookies are:\n%rel = release name\n%section = section name";
            // 
            // textBoxprecmd
            // 
            this.textBoxprecmd.Location = new System.Drawing.Point(307, 22);
            this.textBoxprecmd.Name = "textBoxprecmd";
            this.textBoxprecmd.Size = new System.Drawing.Size(188, 20);
            this.textBoxprecmd.TabIndex = 132;
            // 
            // labelprecmd
            // 
            this.labelprecmd.AutoSize = true;
            this.labelprecmd.Location = new System.Drawing.Point(307, 6);
            this.labelprecmd.Name = "labelprecmd";
            this.labelprecmd.Size = new System.Drawing.Size(75, 13);
            this.labelprecmd.TabIndex = 131;
            this.labelprecmd.Text = "Pre command:";
            // 
            // siteSectionConfigEditor1
            // 
            this.siteSectionConfigEditor1.caption = "Sectionconfiglist";
            this.siteSectionConfigEditor1.list = null;
            this.siteSectionConfigEditor1.Location = new System.Drawing.Point(6, 6);
            this.siteSectionConfigEditor1.Name = "siteSectionConfigEditor1";
            this.siteSectionConfigEditor1.sectionlist = null;
            this.siteSectionConfigEditor1.Size = new System.Drawing.Size(295, 299);
            this.siteSectionConfigEditor1.TabIndex = 100;
            this.siteSectionConfigEditor1.OnListChanged += new ObroLin.BaseEditor.OnListChangedEventHandler(this.siteSectionConfigEditor1_OnListChanged);
            // 
            // tabPageAuto
            // 
            this.tabPageAuto.Controls.Add(this.textBoxRelInfoFile);
            this.tabPageAuto.Controls.Add(this.labelRelFile);
            this.tabPageAuto.Controls.Add(this.searchPathEditor1);
            this.tabPageAuto.Location = new System.Drawing.Point(4, 22);
            this.tabPageAuto.Name = "tabPageAuto";
            this.tabPageAuto.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAuto.Size = new System.Drawing.Size(723, 325);
            this.tabPageAuto.TabIndex = 4;
            this.tabPageAuto.Text = "Auto fill settings";
            this.tabPageAuto.UseVisualStyleBackColor = true;
            // 
            // textBoxRelInfoFile
            // 
            this.textBoxRelInfoFile.Location = new System.Drawing.Point(307, 22);
            this.textBoxRelInfoFile.Name = "textBoxRelInfoFile";
            this.textBoxRelInfoFile.Size = new System.Drawing.Size(382, 20);
            this.textBoxRelInfoFile.TabIndex = 139;
            // 
            // labelRelFile
            // 
            this.labelRelFile.AutoSize = true;
            this.labelRelFile.Location = new System.Drawing.Point(307, 6);
            this.labelRelFile.Name = "labelRelFile";
            this.labelRelFile.Size = new System.Drawing.Size(85, 13);
            this.labelRelFile.TabIndex = 138;
            this.labelRelFile.Text = "Release info file:";
            // 
            // searchPathEditor1
            // 
            this.searchPathEditor1.caption = "Searchpathlist";
            this.searchPathEditor1.list = null;
            this.searchPathEditor1.Location = new System.Drawing.Point(6, 6);
            this.searchPathEditor1.Name = "searchPathEditor1";
            this.searchPathEditor1.Size = new System.Drawing.Size(295, 299);
            this.searchPathEditor1.TabIndex = 96;
            this.searchPathEditor1.OnListChanged += new ObroLin.BaseEditor.OnListChangedEventHandler(this.searchPathEditor1_OnListChanged);
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.textBoxloginTimeout);
            this.tabPageAdvanced.Controls.Add(this.labelloginTimeout);
            this.tabPageAdvanced.Controls.Add(this.checkBoxWorking);
            this.tabPageAdvanced.Controls.Add(this.checkBoxFtpLeech);
            this.tabPageAdvanced.Controls.Add(this.textBoxircnet);
            this.tabPageAdvanced.Controls.Add(this.labelircnet);
            this.tabPageAdvanced.Controls.Add(this.checkBoxInvite);
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAdvanced.Size = new System.Drawing.Size(723, 325);
            this.tabPageAdvanced.TabIndex = 5;
            this.tabPageAdvanced.Text = "Advanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // textBoxloginTimeout
            // 
            this.textBoxloginTimeout.Location = new System.Drawing.Point(5, 127);
            this.textBoxloginTimeout.Name = "textBoxloginTimeout";
            this.textBoxloginTimeout.Size = new System.Drawing.Size(188, 20);
            this.textBoxloginTimeout.TabIndex = 132;
            // 
            // labelloginTimeout
            // 
            this.labelloginTimeout.AutoSize = true;
            this.labelloginTimeout.Location = new System.Drawing.Point(5, 111);
            this.labelloginTimeout.Name = "labelloginTimeout";
            this.labelloginTimeout.Size = new System.Drawing.Size(73, 13);
            this.labelloginTimeout.TabIndex = 131;
            this.labelloginTimeout.Text = "Login timeout:";
            // 
            // checkBoxWorking
            // 
            this.checkBoxWorking.AutoSize = true;
            this.checkBoxWorking.Location = new System.Drawing.Point(8, 91);
            this.checkBoxWorking.Name = "checkBoxWorking";
            this.checkBoxWorking.Size = new System.Drawing.Size(66, 17);
            this.checkBoxWorking.TabIndex = 130;
            this.checkBoxWorking.Text = "Working";
            this.checkBoxWorking.UseVisualStyleBackColor = true;
            // 
            // checkBoxFtpLeech
            // 
            this.checkBoxFtpLeech.AutoSize = true;
            this.checkBoxFtpLeech.Location = new System.Drawing.Point(8, 68);
            this.checkBoxFtpLeech.Name = "checkBoxFtpLeech";
            this.checkBoxFtpLeech.Size = new System.Drawing.Size(82, 17);
            this.checkBoxFtpLeech.TabIndex = 129;
            this.checkBoxFtpLeech.Text = "Is leech slot";
            this.checkBoxFtpLeech.UseVisualStyleBackColor = true;
            // 
            // textBoxircnet
            // 
            this.textBoxircnet.Location = new System.Drawing.Point(8, 19);
            this.textBoxircnet.Name = "textBoxircnet";
            this.textBoxircnet.Size = new System.Drawing.Size(188, 20);
            this.textBoxircnet.TabIndex = 128;
            // 
            // labelircnet
            // 
            this.labelircnet.AutoSize = true;
            this.labelircnet.Location = new System.Drawing.Point(8, 3);
            this.labelircnet.Name = "labelircnet";
            this.labelircnet.Size = new System.Drawing.Size(63, 13);
            this.labelircnet.TabIndex = 127;
            this.labelircnet.Text = "Irc network:";
            // 
            // checkBoxInvite
            // 
            this.checkBoxInvite.AutoSize = true;
            this.checkBoxInvite.Location = new System.Drawing.Point(8, 45);
            this.checkBoxInvite.Name = "checkBoxInvite";
            this.checkBoxInvite.Size = new System.Drawing.Size(85, 17);
            this.checkBoxInvite.TabIndex = 126;
            this.checkBoxInvite.Text = "Needs invite";
            this.checkBoxInvite.UseVisualStyleBackColor = true;
            // 
            // SiteBookmarkEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 408);
            this.Controls.Add(this.tabControlMain);
            this.Name = "SiteBookmarkEdit";
            this.Text = "SiteBookmarkEdit";
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.tabControlMain, 0);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabPageSsl.ResumeLayout(false);
            this.tabPageSsl.PerformLayout();
            this.tabPageEntrys.ResumeLayout(false);
            this.tabPagePre.ResumeLayout(false);
            this.tabPagePre.PerformLayout();
            this.tabPageAuto.ResumeLayout(false);
            this.tabPageAuto.PerformLayout();
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Designer generated code

    }
}
