/*
 * List editor for BaseList.IrcChannel entries. Reload fills the list box with each channel's name
 * in list order. New appends a channel named "-NEW-", refreshes and raises the list-changed event.
 * GetEditor opens an IrcChannelEdit for the chosen index and passes the ShowAutoFill flag along.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObroLin
{
	public class IrcChannelEditor : BaseEditor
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
		}

		private bool _showAutoFill = true;

		public IrcChannelEditor ()
		{
			InitializeComponent();
			groupBoxMain.Text = "IrcChannelList";
		}

		/// <summary>
		/// Read only when an editor is created, so a change affects dialogs opened afterwards, not
		/// one already open.
		/// </summary>
		public bool ShowAutoFill 
		{
			get 
			{
				return _showAutoFill;
			}
			set
			{
				_showAutoFill = value;
			}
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
						listBoxMain.Items.Add ( ((BaseList.IrcChannel)_list[i]).name );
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
				BaseList.IrcChannel tmp = new BaseList.IrcChannel ();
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
			return ( new IrcChannelEdit ( (BaseList.IrcChannel) _list[index], ShowAutoFill ) );
		}
	}
}
