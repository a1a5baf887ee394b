/*
 * List editor for BaseList.SkipTargetEntry items, each shown by its description. Reload rebuilds
 * the list box, and New appends an entry described as "-NEW-", reloads and raises the list-changed
 * event. GetEditor wraps the chosen entry in a SkipRegExpEdit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroLin
{
	public class SkipRegExpEditor : BaseEditor
	{
		private System.ComponentModel.IContainer components;
		
		public SkipRegExpEditor ()
		{
			InitializeComponent();
			groupBoxMain.Text = "Skipregexplist";
		}

		public override void Reload ()
		{
			try
			{
				if ( _list != null ) 
				{
					listBoxMain.Items.Clear ();
					for ( int i = 0; i < _list.Count; i++ ) 
					{
						listBoxMain.Items.Add ( ((BaseList.SkipTargetEntry)_list[i]).description );
					}
				}
			}
			catch ( Exception ) 
			{} // pretend it worked ;)
		}

		protected override void buttonNew_Click ( object sender, System.EventArgs e )
		{
			try
			{
				// Only the description is set, so the new row is visible; the other fields keep
				// whatever the parameterless constructor gives them.
				BaseList.SkipTargetEntry tmp = new BaseList.SkipTargetEntry ();
				tmp.description = "-NEW-";
				_list.Add ( tmp );
				Reload ();
				OnListChangedEvent ();
			} 
			catch ( Exception ) 
			{} // pretend it worked ;)
		}

		protected override BaseEdit GetEditor ( int index ) 
		{
			return ( new SkipRegExpEdit ( (BaseList.SkipTargetEntry) _list[index] ) );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
