using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseList;
using ObroLin;
using Xunit;

public class EditorTests
{
	private static BncEntry Bnc(string ip)
	{
		BncEntry b = new BncEntry();
		b.ip = ip;
		return b;
	}

	[Fact]
	public void List_editor_New_Del_Up_Down()
	{
		List<BaseEntry> list = new List<BaseEntry> { Bnc("a"), Bnc("b") };
		SiteEntryEditor editor = new SiteEntryEditor();
		using (Form host = Gui.Host(editor))
		{
			editor.list = list;
			Gui.Click(editor, "buttonNew");
			Assert.Equal(new[] { "[x] a", "[x] b", "[x] -NEW-" }, Rows(editor));

			editor.listBoxMain.SelectedIndex = 2;
			Gui.Click(editor, "buttonUp");
			Assert.Equal("-NEW-", ((BncEntry)list[1]).ip);

			editor.listBoxMain.SelectedIndex = 0;
			Gui.Click(editor, "buttonDown");
			Assert.Equal("a", ((BncEntry)list[1]).ip);

			editor.listBoxMain.SelectedIndex = 0;
			Gui.Click(editor, "buttonDel");
			Assert.Equal(new[] { "[x] a", "[x] b" }, Rows(editor));
		}
	}

	private static string[] Rows(BaseEditor editor)
	{
		string[] rows = new string[editor.listBoxMain.Items.Count];
		editor.listBoxMain.Items.CopyTo(rows, 0);
		return rows;
	}
}
