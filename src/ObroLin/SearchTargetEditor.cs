/*
 * Fills listBoxMain from _list by position, so row i shows entry i's sitename and GetEditor(i)
 * opens a SearchTargetEdit on that same entry. New adds an entry named "-NEW-", rebuilds the rows
 * and then raises the list-changed event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BaseList;

namespace ObroLin
{
	/// <summary>
	/// List editor for search targets; each row shows the target's site name.
	/// </summary>
	public class SearchTargetEditor : BaseEditor
	{
		private System.ComponentModel.IContainer components;

		public SearchTargetEditor()
		{
			InitializeComponent();
			groupBoxMain.Text = "Searchtargetlist";
		}

		public override void Reload()
		{
			try {
				// With no list set, the rows stay as they are. An entry of another type throws,
				// and the catch stops the filling, so only the rows added before it remain.
				if (_list != null) {
					listBoxMain.Items.Clear();
					for (int i = 0; i < _list.Count; i++)
					{
						listBoxMain.Items.Add(((SearchTargetEntry)_list[i]).sitename);
					}
				}
			} catch (Exception){
			}
		}

		protected override void buttonNew_Click(object sender, EventArgs e)
		{
			try {
				SearchTargetEntry newvalue = new SearchTargetEntry();
				newvalue.sitename = "-NEW-";
				_list.Add(newvalue);
				Reload();
				OnListChangedEvent();
			} catch (Exception){
			}
		}

		protected override BaseEdit GetEditor(int index)
		{
			return new SearchTargetEdit((SearchTargetEntry)_list[index]);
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
