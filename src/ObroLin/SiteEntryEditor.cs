/*
 * List editor for BNC entries. Reload renders each BncEntry in the inherited list as a line in the
 * list box, the New button appends a placeholder entry, and GetEditor hands a selected entry to a
 * SiteEntryEdit dialog. Every item in the list is treated as a BncEntry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;


namespace ObroLin
{
	public class SiteEntryEditor : BaseEditor
	{
		private System.ComponentModel.IContainer components;
		
		public SiteEntryEditor()
		{
			InitializeComponent();
            groupBoxMain.Text = "Bnclist";
		}

        /// <summary>
        /// Rebuilds the list box from scratch, one line per entry: a marker for working followed by
        /// ip, so working true with ip "host" shows "[x] host". A null list leaves the box
        /// untouched, and an exception mid-loop leaves it partly filled.
        /// </summary>
        public override void Reload()
        {
            try {
                if (_list != null) {
                    listBoxMain.Items.Clear();
                    for (int i = 0; i < _list.Count; i++)
                    {
                        string adesc = "";
                        if (((BncEntry)_list[i]).working)
                        {
                            adesc += "[x] ";
                        }
                        else
                        {
                            adesc += "[ ] ";
                        }
                        adesc += ((BncEntry)_list[i]).ip;
                        listBoxMain.Items.Add(adesc);
                    }
                }
            } catch (Exception){
            }
        }

        /// <summary>
        /// The new entry is shown before the change event fires; with a null list the Add throws
        /// and nothing happens.
        /// </summary>
        protected override void buttonNew_Click(object sender, EventArgs e)
        {
            try {
                BncEntry newvalue = new BncEntry();
                newvalue.ip = "-NEW-";
                _list.Add(newvalue);
                Reload();
                OnListChangedEvent();
            }catch (Exception){
            }
        }

		/// <summary>
		/// index must be a valid position in the list, and the editor receives the stored object
		/// itself, not a copy.
		/// </summary>
		protected override BaseEdit GetEditor(int index)
		{
            return new SiteEntryEdit((BncEntry)_list[index]);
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
			this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
