/*
 * List editor for BaseList.FtpSectionEntry items, each shown by name. Reload rebuilds the list box
 * from _list. New appends an entry named "-NEW-", then reloads and raises the list-changed event.
 * GetEditor opens a SiteSectionConfigEdit for one entry together with the sectionlist property,
 * which the owner sets and this class only passes on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObroLin
{
	public class SiteSectionConfigEditor : BaseEditor
	{
		private System.ComponentModel.IContainer components;
		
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
		
		List < BaseList.BaseEntry > _sectionlist;
		public List < BaseList.BaseEntry > sectionlist
		{
			get
			{
				return _sectionlist;
			}
			set
			{
				_sectionlist = value;
			}
		}
		
		public SiteSectionConfigEditor ()
		{
			InitializeComponent();
			groupBoxMain.Text = "Sectionconfiglist";
		}
		public override void Reload ()
		{
			try 
			{
				if ( _list != null )
				{
					listBoxMain.Items.Clear ();
					// Clearing first and adding in list order keeps row i aligned with _list[i]; a
					// null _list leaves the box as it was.
					for ( int i = 0; i < _list.Count; i++ ) 
					{
						listBoxMain.Items.Add ( ( ( BaseList.FtpSectionEntry ) _list [ i ] ).name );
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
				BaseList.FtpSectionEntry tmp = new BaseList.FtpSectionEntry ();
				tmp.name = "-NEW-";
				_list.Add ( tmp );
				Reload ();
				OnListChangedEvent ();
			} 
			catch ( Exception ) 
			{} // pretend it worked ;)
		}
		protected override BaseEdit GetEditor ( int index ) 
		{
			return ( new SiteSectionConfigEdit ( (BaseList.FtpSectionEntry) _list[index], _sectionlist ) );
		}
	}
}
