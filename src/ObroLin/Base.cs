/*
 * A Windows Forms user control that shows a List of BaseList.BaseEntry objects in a list box and
 * lets the user add, delete, reorder and edit them, plus three subclasses that specialise it for
 * search paths, complete-exclude dirs and dir-list-exclude dirs. Assigning the list property
 * stores the shared _list and calls Reload, which each subclass overrides to refill the list box
 * from one field of every entry. Each button handler changes _list at the list box's selected
 * index, then calls Reload and raises OnListChanged. Double-clicking opens the dialog returned by
 * GetEditor and, on OK, writes its _entry back into that slot. The handlers rely on list box item
 * i matching _list[i], which Reload keeps by adding one item per entry in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroLin
{
	public class BaseEditor : System.Windows.Forms.UserControl
	{
		
		#region Generated

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonDel;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Label labelMain;
		protected System.Windows.Forms.GroupBox groupBoxMain;
		/// <summary>
		/// Public so hosts can read it; the handlers use its SelectedIndex directly as an index
		/// into _list.
		/// </summary>
		public System.Windows.Forms.ListBox listBoxMain;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBoxMain = new System.Windows.Forms.ListBox();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonDel = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.labelMain = new System.Windows.Forms.Label();
			this.groupBoxMain = new System.Windows.Forms.GroupBox();
			this.groupBoxMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxMain
			// 
			this.listBoxMain.BackColor = System.Drawing.SystemColors.Window;
			this.listBoxMain.FormattingEnabled = true;
			this.listBoxMain.Location = new System.Drawing.Point(6, 49);
			this.listBoxMain.Name = "listBoxMain";
			this.listBoxMain.Size = new System.Drawing.Size(210, 212);
			this.listBoxMain.TabIndex = 0;
			this.listBoxMain.DoubleClick += new System.EventHandler(this.listBoxMain_DoubleClick);
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(6, 19);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(66, 24);
			this.buttonNew.TabIndex = 1;
			this.buttonNew.Text = "New";
			this.buttonNew.UseVisualStyleBackColor = true;
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonDel
			// 
			this.buttonDel.Location = new System.Drawing.Point(78, 19);
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.Size = new System.Drawing.Size(66, 24);
			this.buttonDel.TabIndex = 2;
			this.buttonDel.Text = "Del";
			this.buttonDel.UseVisualStyleBackColor = true;
			this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.Location = new System.Drawing.Point(222, 49);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(48, 24);
			this.buttonUp.TabIndex = 3;
			this.buttonUp.Text = "Up";
			this.buttonUp.UseVisualStyleBackColor = true;
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.Location = new System.Drawing.Point(222, 79);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(48, 24);
			this.buttonDown.TabIndex = 4;
			this.buttonDown.Text = "Down";
			this.buttonDown.UseVisualStyleBackColor = true;
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// labelMain
			// 
			this.labelMain.AutoSize = true;
			this.labelMain.Location = new System.Drawing.Point(6, 264);
			this.labelMain.Name = "labelMain";
			this.labelMain.Size = new System.Drawing.Size(124, 13);
			this.labelMain.TabIndex = 5;
			this.labelMain.Text = "Double click to edit entry";
			// 
			// groupBoxMain
			// 
			this.groupBoxMain.Controls.Add(this.buttonNew);
			this.groupBoxMain.Controls.Add(this.labelMain);
			this.groupBoxMain.Controls.Add(this.listBoxMain);
			this.groupBoxMain.Controls.Add(this.buttonDown);
			this.groupBoxMain.Controls.Add(this.buttonDel);
			this.groupBoxMain.Controls.Add(this.buttonUp);
			this.groupBoxMain.Location = new System.Drawing.Point(3, 3);
			this.groupBoxMain.Name = "groupBoxMain";
			this.groupBoxMain.Size = new System.Drawing.Size(282, 289);
			this.groupBoxMain.TabIndex = 6;
			this.groupBoxMain.TabStop = false;
			this.groupBoxMain.Text = "List";
			// 
			// BaseEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxMain);
			this.Name = "BaseEditor";
			this.Size = new System.Drawing.Size(295, 299);
			this.groupBoxMain.ResumeLayout(false);
			this.groupBoxMain.PerformLayout();
			this.ResumeLayout(false);

		}
		
		#endregion
		
		#region Events
		
		public delegate void OnListChangedEventHandler( object sender, EventArgs e );
		/// <summary>
		/// Raised by the handlers after a successful add, delete, move or edit, but not when the
		/// list property is assigned.
		/// </summary>
		public event OnListChangedEventHandler OnListChanged;
		
		/// <summary>
		/// Copies the delegate to a local first so an unsubscribe between the null check and the
		/// call cannot leave a null to invoke.
		/// </summary>
		protected void OnListChangedEvent()
		{
			OnListChangedEventHandler evt = OnListChanged;
			if ( evt != null )
			{
				evt(this, new EventArgs());
			}
		}

		#endregion
		
		#region Properties
		
		public List<BaseList.BaseEntry> list
		{
			get
			{
				return _list;
			}
			// Clears the items before swapping lists, so the base class with its empty Reload
			// shows an empty box, while subclasses refill it.
			set
			{
				listBoxMain.Items.Clear();
				_list = value;
				Reload();
			}
		}
			
		#endregion
		
		#region Internal Variables
		
		/// <summary>
		/// Shared with the subclasses; while it is null, every handler throws on first use and the
		/// exception is silently caught, so the buttons do nothing.
		/// </summary>
		protected List<BaseList.BaseEntry> _list;
		
		#endregion
		
		#region Constructor
		
		public BaseEditor()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		#endregion
		
		#region Base Members
		
		/// <summary>
		/// Does nothing here; overrides must add exactly one item per entry in list order, or the
		/// index-based handlers touch the wrong entry.
		/// </summary>
		public virtual void Reload()
		{
		}
		
		public string caption
		{
			get
			{
				return groupBoxMain.Text;
			}
			set
			{
				groupBoxMain.Text = value;
			}
		}
		
		/// <summary>
		/// Adds an untyped BaseEntry; the subclasses override this because their Reload casts every
		/// entry to a specific type.
		/// </summary>
		protected virtual void buttonNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				BaseList.BaseEntry newEntry = new BaseList.BaseEntry();
				_list.Add(newEntry);
				Reload();
				
				OnListChangedEventHandler evt = OnListChanged;
				if ( evt != null )
				{
					evt(this, new EventArgs());
				}
			}
			catch (Exception ex)
			{
			}
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// SelectedIndex is -1 when nothing is selected, so Del does nothing then.
				if ( listBoxMain.SelectedIndex>=0 )
				{
					_list.RemoveAt(listBoxMain.SelectedIndex);
					Reload();
				
					OnListChangedEventHandler evt = OnListChanged;
					if ( evt != null )
					{
						evt(this, new EventArgs());
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Index 0 is excluded so the top entry cannot move; selecting index 2 swaps
				// entries 2 and 1.
				if ( listBoxMain.SelectedIndex>0 )
				{
					BaseList.BaseEntry tmpEntry;
				
					// SelectedIndex is read again on each line but stays fixed, since Reload only
					// runs after the swap.
					tmpEntry = _list[listBoxMain.SelectedIndex-1];
					_list[listBoxMain.SelectedIndex-1] = _list[listBoxMain.SelectedIndex];
					_list[listBoxMain.SelectedIndex] = tmpEntry;
					Reload();
				
					OnListChangedEventHandler evt = OnListChanged;
					if ( evt != null )
					{
						evt(this, new EventArgs());
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The bound uses the list box count, which matches _list.Count after Reload; with
				// 3 items, index 1 swaps with 2 while index 2 is rejected.
				if ( (listBoxMain.SelectedIndex>=0) 
			  	  && (listBoxMain.SelectedIndex<listBoxMain.Items.Count-1) )
				{
					BaseList.BaseEntry tmpEntry;
				
					tmpEntry = _list[listBoxMain.SelectedIndex];
					_list[listBoxMain.SelectedIndex] = _list[listBoxMain.SelectedIndex+1];
					_list[listBoxMain.SelectedIndex+1] = tmpEntry;
					Reload();
				
					OnListChangedEventHandler evt = OnListChanged;
					if ( evt != null )
					{
						evt(this, new EventArgs());
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		/// <summary>
		/// Subclasses override this to return a typed dialog by casting the entry at that index.
		/// </summary>
		protected virtual BaseEdit GetEditor( int index )
		{
			return new BaseEdit(_list[index]);
		}
	
		private void listBoxMain_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				if ( listBoxMain.SelectedIndex >= 0 )
				{
					BaseEdit edit = GetEditor(listBoxMain.SelectedIndex);
					// Only OK writes back; any other result leaves the list and the event
					// untouched.
					if (edit.ShowDialog()==DialogResult.OK)
					{
						// The slot is replaced with whatever object the dialog holds in _entry.
						_list[listBoxMain.SelectedIndex] = edit._entry;
					
						Reload();
					
						OnListChangedEventHandler evt = OnListChanged;
						if ( evt != null )
						{
							evt(this, new EventArgs());
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		#endregion
	}
	
	/// <summary>
	/// SearchPath editor
	/// </summary>
	public class SearchPathEditor : BaseEditor
	{
		
		#region Generated

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		
		#endregion

		public SearchPathEditor()
		{
			InitializeComponent();
			
			// Replaces the "List" caption that the base designer code sets.
			groupBoxMain.Text = "Searchpathlist";
		}
		
		public override void Reload()
		{
			try
			{
				if ( _list != null )
				{
					listBoxMain.Items.Clear();
					for ( int i=0; i<_list.Count; i++ )
					{
						// If any entry is not a SearchPathEntry the cast throws and the catch
						// leaves the box holding only the entries before it.
						listBoxMain.Items.Add(((BaseList.SearchPathEntry)_list[i]).path);
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		protected override void buttonNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				BaseList.SearchPathEntry newEntry = new BaseList.SearchPathEntry();
				// Placeholder text, so the new row is visible in the list until it is edited.
				newEntry.path = "-NEW-";
				_list.Add(newEntry);
				Reload();
				OnListChangedEvent();
			}
			catch (Exception ex)
			{
			}
		}
		
		protected override BaseEdit GetEditor( int index )
		{
			// Throws InvalidCastException for an entry of another type, which the double-click
			// handler catches, so no dialog opens.
			return new SearchPathEdit((BaseList.SearchPathEntry)_list[index]);
		}
	}

	/// <summary>
	/// ExcludeCompleteDir editor
	/// </summary>
	public class ExcludeCompleteDirEditor : BaseEditor
	{
		
		#region Generated

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		#endregion
		
		public ExcludeCompleteDirEditor()
		{
			InitializeComponent();
			
			groupBoxMain.Text = "ExcludeCompleteDirList";
		}
		
		public override void Reload()
		{
			try
			{
				if ( _list != null )
				{
					listBoxMain.Items.Clear();
					for ( int i=0; i<_list.Count; i++ )
					{
						// Same pattern as the search path editor, showing each
						// CompleteExcludeDir's dir; any entry of another type ends the fill early.
						listBoxMain.Items.Add(((BaseList.CompleteExcludeDir)_list[i]).dir);
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		protected override void buttonNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				BaseList.CompleteExcludeDir newEntry = new BaseList.CompleteExcludeDir();
				// Placeholder text, shown in the list until the entry is edited.
				newEntry.dir = "-NEW-";
				_list.Add(newEntry);
				Reload();
				OnListChangedEvent();
			}
			catch (Exception ex)
			{
			}
		}
		
		protected override BaseEdit GetEditor( int index )
		{
			// The cast must match the type added by buttonNew_Click, or double-click silently does
			// nothing.
			return new ExcludeCompleteDirEdit((BaseList.CompleteExcludeDir)_list[index]);
		}
	}

	/// <summary>
	/// ExcludeDirList editor
	/// </summary>
	public class ExcludeDirListEditor : BaseEditor
	{
		
		#region Generated

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		#endregion
		
		public ExcludeDirListEditor()
		{
			InitializeComponent();
			
			groupBoxMain.Text = "ExcludeDirListList";
		}
		
		public override void Reload()
		{
			try
			{
				if ( _list != null )
				{
					listBoxMain.Items.Clear();
					for ( int i=0; i<_list.Count; i++ )
					{
						// Shows each DirListExcludeDir's dir; a wrongly typed entry stops the fill
						// at that point.
						listBoxMain.Items.Add(((BaseList.DirListExcludeDir)_list[i]).dir);
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		protected override void buttonNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				BaseList.DirListExcludeDir newEntry = new BaseList.DirListExcludeDir();
				// Placeholder text, shown in the list until the entry is edited.
				newEntry.dir = "-NEW-";
				_list.Add(newEntry);
				Reload();
				OnListChangedEvent();
			}
			catch (Exception ex)
			{
			}
		}
		
		protected override BaseEdit GetEditor( int index )
		{
			// Returns the typed dialog for this list; the cast requires DirListExcludeDir entries.
			return new ExcludeDirListEdit((BaseList.DirListExcludeDir)_list[index]);
		}
	}
}
