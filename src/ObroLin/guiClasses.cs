/*
 * Provides WinForms dialogs and list editors for the configuration entries. UserEdit shows a
 * SOCKS5 user's name, password, ident and IP pattern list. It changes the pattern list directly on
 * the passed entry and writes the text fields back only on Ok. SearchRegexpEditor and Socks5Editor
 * specialise BaseEditor: they fill the list box from their entries, append a placeholder entry on
 * New, and return the matching edit dialog for a selected index. SearchPathEdit edits one
 * SearchPathEntry and hands that entry's reglist to a nested SearchRegexpEditor.
 */
using System;
using System.Windows.Forms;
using socks5;
using BaseList;

namespace ObroLin
{
    public class UserEdit : Form
    {
        /// <summary>
        /// The caller's entry object itself, so every change made through this field is visible to
        /// the caller.
        /// </summary>
        public socks5.Socks5.UserEntry _entry;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.TextBox textBoxUserpass;
        private System.Windows.Forms.Label labelUserpass;
        private System.Windows.Forms.TextBox textBoxUserident;
        private System.Windows.Forms.Label labelUserident;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxIprange;
        private System.Windows.Forms.Button buttonIpdel;
        private System.Windows.Forms.Button buttonIpadd;
        private System.Windows.Forms.Label labelIprange;
        private System.Windows.Forms.TextBox textBoxIprange;
        private System.Windows.Forms.ListBox listBoxIprange;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Controls must exist before they are filled, so InitializeComponent runs first; the list
        /// box is then built in iprangelist order, so its indexes match the list's.
        /// </summary>
        public UserEdit(socks5.Socks5.UserEntry entry)
        {
            InitializeComponent();
            _entry = entry;
            textBoxUsername.Text = _entry.username;
            textBoxUserpass.Text = _entry.userpass;
            textBoxUserident.Text = _entry.userident; 
            listBoxIprange.Items.Clear();
            for (int a = 0; a < _entry.iprangelist.Count; a++)
            {
                listBoxIprange.Items.Add(_entry.iprangelist[a]);
            }
        }

        /// <summary>
        /// Only the three text fields are written here, because Add and Del already changed
        /// iprangelist in place. Setting DialogResult closes the modal dialog.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            _entry.username = textBoxUsername.Text;
            _entry.userpass = textBoxUserpass.Text;
            _entry.userident = textBoxUserident.Text;            
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Empty text is ignored; any other text is added as is, with no pattern or duplicate
        /// check. The list box is then rebuilt from iprangelist so its indexes stay aligned for
        /// Del. The change goes straight into _entry, so Cancel does not undo it.
        /// </summary>
        private void buttonIpadd_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxIprange.Text != "")
                {
                    _entry.iprangelist.Add(textBoxIprange.Text);
                    textBoxIprange.Text = "";
                    listBoxIprange.Items.Clear();
                    for (int a = 0; a < _entry.iprangelist.Count; a++)
                    {
                        listBoxIprange.Items.Add(_entry.iprangelist[a]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, which the range check rejects. Like Add, a
        /// removal is not undone by Cancel.
        /// </summary>
        private void buttonIpdel_Click(object sender, EventArgs e)
        {
            try
            {
                int sel = listBoxIprange.SelectedIndex;
                if (sel >=0 && sel< _entry.iprangelist.Count)
                {
                    _entry.iprangelist.RemoveAt(sel);
                    listBoxIprange.Items.Clear();
                    for (int a = 0; a < _entry.iprangelist.Count; a++)
                    {
                        listBoxIprange.Items.Add(_entry.iprangelist[a]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// buttonCancel carries DialogResult.Cancel and is the form's CancelButton, so Cancel and
        /// Esc close without writing the text fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxUserpass = new System.Windows.Forms.TextBox();
            this.labelUserpass = new System.Windows.Forms.Label();
            this.textBoxUserident = new System.Windows.Forms.TextBox();
            this.labelUserident = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxIprange = new System.Windows.Forms.GroupBox();
            this.buttonIpdel = new System.Windows.Forms.Button();
            this.buttonIpadd = new System.Windows.Forms.Button();
            this.labelIprange = new System.Windows.Forms.Label();
            this.textBoxIprange = new System.Windows.Forms.TextBox();
            this.listBoxIprange = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBoxIprange.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(12, 231);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(12, 9);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(58, 13);
            this.labelUsername.TabIndex = 1;
            this.labelUsername.Text = "Username:";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(12, 25);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(156, 20);
            this.textBoxUsername.TabIndex = 2;
            // 
            // textBoxUserpass
            // 
            this.textBoxUserpass.Location = new System.Drawing.Point(12, 64);
            this.textBoxUserpass.Name = "textBoxUserpass";
            this.textBoxUserpass.PasswordChar = '*';
            this.textBoxUserpass.Size = new System.Drawing.Size(156, 20);
            this.textBoxUserpass.TabIndex = 4;
            // 
            // labelUserpass
            // 
            this.labelUserpass.AutoSize = true;
            this.labelUserpass.Location = new System.Drawing.Point(12, 48);
            this.labelUserpass.Name = "labelUserpass";
            this.labelUserpass.Size = new System.Drawing.Size(33, 13);
            this.labelUserpass.TabIndex = 3;
            this.labelUserpass.Text = "Pass:";
            // 
            // textBoxUserident
            // 
            this.textBoxUserident.Location = new System.Drawing.Point(12, 103);
            this.textBoxUserident.Name = "textBoxUserident";
            this.textBoxUserident.Size = new System.Drawing.Size(156, 20);
            this.textBoxUserident.TabIndex = 6;
            // 
            // labelUserident
            // 
            this.labelUserident.AutoSize = true;
            this.labelUserident.Location = new System.Drawing.Point(12, 87);
            this.labelUserident.Name = "labelUserident";
            this.labelUserident.Size = new System.Drawing.Size(34, 13);
            this.labelUserident.TabIndex = 5;
            this.labelUserident.Text = "Ident:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 231);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxIprange
            // 
            this.groupBoxIprange.Controls.Add(this.label2);
            this.groupBoxIprange.Controls.Add(this.label1);
            this.groupBoxIprange.Controls.Add(this.buttonIpdel);
            this.groupBoxIprange.Controls.Add(this.buttonIpadd);
            this.groupBoxIprange.Controls.Add(this.labelIprange);
            this.groupBoxIprange.Controls.Add(this.textBoxIprange);
            this.groupBoxIprange.Controls.Add(this.listBoxIprange);
            this.groupBoxIprange.Location = new System.Drawing.Point(184, 12);
            this.groupBoxIprange.Name = "groupBoxIprange";
            this.groupBoxIprange.Size = new System.Drawing.Size(486, 164);
            this.groupBoxIprange.TabIndex = 37;
            this.groupBoxIprange.TabStop = false;
            this.groupBoxIprange.Text = "User ip range:";
            // 
            // buttonIpdel
            // 
            this.buttonIpdel.Location = new System.Drawing.Point(6, 89);
            this.buttonIpdel.Name = "buttonIpdel";
            this.buttonIpdel.Size = new System.Drawing.Size(57, 23);
            this.buttonIpdel.TabIndex = 32;
            this.buttonIpdel.Text = "Del";
            this.buttonIpdel.UseVisualStyleBackColor = true;
            this.buttonIpdel.Click += new System.EventHandler(this.buttonIpdel_Click);
            // 
            // buttonIpadd
            // 
            this.buttonIpadd.Location = new System.Drawing.Point(6, 60);
            this.buttonIpadd.Name = "buttonIpadd";
            this.buttonIpadd.Size = new System.Drawing.Size(57, 23);
            this.buttonIpadd.TabIndex = 31;
            this.buttonIpadd.Text = "Add";
            this.buttonIpadd.UseVisualStyleBackColor = true;
            this.buttonIpadd.Click += new System.EventHandler(this.buttonIpadd_Click);
            // 
            // labelIprange
            // 
            this.labelIprange.AutoSize = true;
            this.labelIprange.Location = new System.Drawing.Point(72, 13);
            this.labelIprange.Name = "labelIprange";
            this.labelIprange.Size = new System.Drawing.Size(54, 13);
            this.labelIprange.TabIndex = 24;
            this.labelIprange.Text = "Ip regexp:";
            // 
            // textBoxIprange
            // 
            this.textBoxIprange.Location = new System.Drawing.Point(72, 29);
            this.textBoxIprange.Name = "textBoxIprange";
            this.textBoxIprange.Size = new System.Drawing.Size(141, 20);
            this.textBoxIprange.TabIndex = 25;
            // 
            // listBoxIprange
            // 
            this.listBoxIprange.FormattingEnabled = true;
            this.listBoxIprange.Location = new System.Drawing.Point(72, 60);
            this.listBoxIprange.Name = "listBoxIprange";
            this.listBoxIprange.Size = new System.Drawing.Size(408, 82);
            this.listBoxIprange.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(219, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(178, 13);
            this.label1.TabIndex = 38;
            this.label1.Text = "Start with \"^\" and replace * with \".*\"";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(219, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 13);
            this.label2.TabIndex = 39;
            this.label2.Text = "^192.168.1..* for 192.168.1.*";
            // 
            // UserEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(681, 266);
            this.Controls.Add(this.groupBoxIprange);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxUserident);
            this.Controls.Add(this.labelUserident);
            this.Controls.Add(this.textBoxUserpass);
            this.Controls.Add(this.labelUserpass);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UserEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UserEdit";
            this.groupBoxIprange.ResumeLayout(false);
            this.groupBoxIprange.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class SearchRegexpEditor : BaseEditor
    {
        private System.ComponentModel.IContainer components = null;

        public SearchRegexpEditor()
        {
            InitializeComponent();
            this.groupBoxMain.Text = "Searchregexplist";
         }

        /// <summary>
        /// Does nothing while _list is null, as it is when SearchPathEdit lays out its nested
        /// editor. Otherwise it rebuilds the list box from each desc in list order, keeping list
        /// box index equal to list index for GetEditor. A failed cast is swallowed, leaving the box
        /// partly filled.
        /// </summary>
        public override void Reload()
        {
            try
            {
                if (_list != null)
                {
                    this.listBoxMain.Items.Clear();
                    for (int a = 0; a < this._list.Count; a++)
                    {
                        listBoxMain.Items.Add(((SearchRegexEntry)_list[a]).desc);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Appends an entry labelled -NEW-, redraws, then raises the list-changed event. With a
        /// null _list the Add throws and is swallowed, so nothing changes and no event is raised.
        /// </summary>
        protected override void buttonNew_Click(object sender, EventArgs e)
        {
            try
            {
                SearchRegexEntry entry = new SearchRegexEntry();
                entry.desc = "-NEW-";
                _list.Add(entry);
                Reload();
                OnListChangedEvent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// index must be a valid position in _list; the dialog edits that same entry object rather
        /// than a copy.
        /// </summary>
        protected override BaseEdit GetEditor(int index)
        {
            return new SearchRegexpEdit(((SearchRegexEntry)_list[index]));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the container; groupBoxMain and listBoxMain are not declared in this class,
        /// so they come from BaseEditor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }

    public class SearchPathEdit : BaseEdit
	{
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.TextBox textBoxPath;
        private SearchRegexpEditor searchRegexpEditor1;
        private System.Windows.Forms.TextBox textBoxdaysback;
        private System.Windows.Forms.Label labeldaysback;
        private System.Windows.Forms.CheckBox checkBoxdaydir;

        /// <summary>
        /// Builds the controls only and copies no entry fields into them.
        /// </summary>
        public SearchPathEdit()
		{
			InitializeComponent();
		}
        /// <summary>
        /// The fields are copied after InitializeComponent because the controls must exist first.
        /// If copying throws, the exception is swallowed and the remaining controls keep their
        /// defaults; daysback 0 shows as "0".
        /// </summary>
        public SearchPathEdit(SearchPathEntry entry):base(entry)
		{
            _entry = entry;
			InitializeComponent();
            try
			{
                textBoxPath.Text = ((SearchPathEntry)_entry).path;
                textBoxdaysback.Text = ((SearchPathEntry)_entry).daysback.ToString();
                checkBoxdaydir.Checked= ((SearchPathEntry)_entry).isdaydir;
                // The nested editor receives the entry's own reglist object, so regex entries are
                // not copied back on Ok.
                this.searchRegexpEditor1.list = ((SearchPathEntry)_entry).reglist;
			}
			catch(Exception)
			{

			}
		}

        /// <summary>
        /// Non-numeric days text makes Convert throw before any field is stored, and the dialog
        /// stays open.
        /// </summary>
        protected override void buttonOk_Click(object sender, EventArgs e)
		{
			// An empty days box also throws, so a number such as 0 must be entered before anything
			// is saved.
			try
			{
                ((SearchPathEntry)_entry).daysback = Convert.ToInt32(textBoxdaysback.Text);
                ((SearchPathEntry)_entry).path = textBoxPath.Text;
                ((SearchPathEntry)_entry).isdaydir = checkBoxdaydir.Checked;
                this.DialogResult = DialogResult.OK;
			}
			catch(Exception)
			{

			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the inherited Ok and Cancel buttons below the added controls. The nested editor
        /// starts with list null and receives reglist in the entry constructor after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPath = new System.Windows.Forms.Label();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.searchRegexpEditor1 = new SearchRegexpEditor();
            this.textBoxdaysback = new System.Windows.Forms.TextBox();
            this.labeldaysback = new System.Windows.Forms.Label();
            this.checkBoxdaydir = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(10, 427);
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(91, 427);
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(12, 9);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(32, 13);
            this.labelPath.TabIndex = 0;
            this.labelPath.Text = "Path:";
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(12, 25);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(359, 20);
            this.textBoxPath.TabIndex = 1;
            // 
            // searchRegexpEditor1
            // 
            this.searchRegexpEditor1.list = null;
            this.searchRegexpEditor1.Location = new System.Drawing.Point(10, 51);
            this.searchRegexpEditor1.Name = "searchRegexpEditor1";
            this.searchRegexpEditor1.Size = new System.Drawing.Size(295, 299);
            this.searchRegexpEditor1.TabIndex = 7;
            // 
            // textBoxdaysback
            // 
            this.textBoxdaysback.Location = new System.Drawing.Point(12, 399);
            this.textBoxdaysback.Name = "textBoxdaysback";
            this.textBoxdaysback.Size = new System.Drawing.Size(359, 20);
            this.textBoxdaysback.TabIndex = 9;
            // 
            // labeldaysback
            // 
            this.labeldaysback.AutoSize = true;
            this.labeldaysback.Location = new System.Drawing.Point(12, 383);
            this.labeldaysback.Name = "labeldaysback";
            this.labeldaysback.Size = new System.Drawing.Size(84, 13);
            this.labeldaysback.TabIndex = 8;
            this.labeldaysback.Text = "Go x days back:";
            // 
            // checkBoxdaydir
            // 
            this.checkBoxdaydir.AutoSize = true;
            this.checkBoxdaydir.Location = new System.Drawing.Point(12, 356);
            this.checkBoxdaydir.Name = "checkBoxdaydir";
            this.checkBoxdaydir.Size = new System.Drawing.Size(217, 17);
            this.checkBoxdaydir.TabIndex = 10;
            this.checkBoxdaydir.Text = "Is daily dir and check more then one day";
            this.checkBoxdaydir.UseVisualStyleBackColor = true;
            // 
            // SearchPathEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 462);
            this.Controls.Add(this.checkBoxdaydir);
            this.Controls.Add(this.textBoxdaysback);
            this.Controls.Add(this.labeldaysback);
            this.Controls.Add(this.searchRegexpEditor1);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.labelPath);
            this.Name = "SearchPathEdit";
            this.Text = "SearchPathEdit";
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.labelPath, 0);
            this.Controls.SetChildIndex(this.textBoxPath, 0);
            this.Controls.SetChildIndex(this.searchRegexpEditor1, 0);
            this.Controls.SetChildIndex(this.labeldaysback, 0);
            this.Controls.SetChildIndex(this.textBoxdaysback, 0);
            this.Controls.SetChildIndex(this.checkBoxdaydir, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}

    public class Socks5Editor : BaseEditor
    {
        private System.ComponentModel.IContainer components = null;

        public Socks5Editor()
        {
            InitializeComponent();
            this.groupBoxMain.Text = "Socks5list";
        }

        /// <summary>
        /// Shows each proxy's name in list order, so list box index equals list index for
        /// GetEditor. It skips the rebuild while _list is null and swallows cast failures.
        /// </summary>
        public override void Reload()
        {
            try
            {
                if (_list != null)
                {
                    this.listBoxMain.Items.Clear();
                    for (int a = 0; a < this._list.Count; a++)
                    {
                        listBoxMain.Items.Add(((Socks5Entry)_list[a]).name);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The new proxy is named -NEW- and keeps the Socks5Entry defaults, so it starts as working
        /// with an empty ip and port 0.
        /// </summary>
        protected override void buttonNew_Click(object sender, EventArgs e)
        {
            try
            {
                Socks5Entry entry = new Socks5Entry();
                entry.name = "-NEW-";
                _list.Add(entry);
                Reload();
                OnListChangedEvent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The Socks5Edit dialog works on the entry held in _list at index, so its edits change
        /// that list item directly.
        /// </summary>
        protected override BaseEdit GetEditor(int index)
        {
            return new Socks5Edit(((Socks5Entry)_list[index]));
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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
