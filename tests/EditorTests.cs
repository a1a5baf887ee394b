/*
 * Drives the list editors and edit dialogs through their named controls, as a user would, then
 * checks the entry objects behind them. A list editor is placed in a host form, and its buttons
 * are clicked. Double-clicking a row opens a modal dialog, which Gui.Answering fills and closes
 * from a timer while the test thread waits. Single dialogs are shown modeless and closed through
 * Ok. The tests expect editors to change the very list assigned to them, and dialogs to write into
 * their entry only when Ok accepts the input.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseList;
using ObroLin;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// The list editors use this ip as the row text, so rows can be matched by it.
	/// </summary>
	private static BncEntry Bnc(string ip)
	{
		BncEntry b = new BncEntry();
		b.ip = ip;
		return b;
	}

	/// <summary>
	/// Copies the visible rows so that whole lists can be compared at once. The copy into string[]
	/// works only while every row item is a string.
	/// </summary>
	private static string[] Rows(BaseEditor editor)
	{
		string[] rows = new string[editor.listBoxMain.Items.Count];
		editor.listBoxMain.Items.CopyTo(rows, 0);
		return rows;
	}

	/// <summary>
	/// Controls.Find with true searches nested containers, so a checkbox inside a group or tab page
	/// is found as well.
	/// </summary>
	private static void Check(Control parent, string name, bool value)
	{
		Gui.Find<CheckBox>(parent, name).Checked = value;
	}

	/// <summary>Shows a dialog without blocking, so that the test can fill it and press Ok.</summary>
	private static void Ok(BaseEdit dialog, Action<Form> fill)
	{
		// Show is used instead of ShowDialog, so control returns at once and fill can act on the
		// open form. If Ok rejected the input, DialogResult stays None and the assertion below
		// fails.
		dialog.Show();
		fill(dialog);
		Gui.Click(dialog, "buttonOk");
		Assert.Equal(DialogResult.OK, dialog.DialogResult);
		dialog.Dispose();
	}

	[Fact]
	public void List_editor_New_Del_Up_Down()
	{
		// Trace of the steps below: New gives a, b, -NEW-. Up on row 2 gives a, -NEW-, b. Down on
		// row 0 gives -NEW-, a, b. Del on row 0 gives a, b.
		List<BaseEntry> list = new List<BaseEntry> { Bnc("a"), Bnc("b") };
		SiteEntryEditor editor = new SiteEntryEditor();
		// Counts OnListChanged raises. Each of New, Up, Down and Del raises it once, which gives 1
		// after New and 4 after Del.
		int changed = 0;
		editor.OnListChanged += (s, e) => changed++;
		using (Form host = Gui.Host(editor))
		{
			editor.list = list;
			Gui.Click(editor, "buttonNew");
			// A new entry is appended last, named -NEW- and shown as working.
			Assert.Equal(new[] { "[x] a", "[x] b", "[x] -NEW-" }, Rows(editor));
			Assert.Equal(1, changed);

			editor.listBoxMain.SelectedIndex = 2;
			Gui.Click(editor, "buttonUp");
			// The list assigned at the top is checked directly, which shows that the editor
			// reorders it in place.
			Assert.Equal("-NEW-", ((BncEntry)list[1]).ip);

			editor.listBoxMain.SelectedIndex = 0;
			Gui.Click(editor, "buttonDown");
			Assert.Equal("a", ((BncEntry)list[1]).ip);

			editor.listBoxMain.SelectedIndex = 0;
			Gui.Click(editor, "buttonDel");
			Assert.Equal(new[] { "[x] a", "[x] b" }, Rows(editor));
			Assert.Equal(4, changed);
		}

		// The base editor also adds one entry on New and raises the event, which takes the shared
		// counter to 5.
		BaseEditor plain = new BaseEditor();
		plain.OnListChanged += (s, e) => changed++;
		using (Form host = Gui.Host(plain))
		{
			plain.list = new List<BaseEntry>();
			Gui.Click(plain, "buttonNew");
			Assert.Single(plain.list);
			Assert.Equal(5, changed);
		}
	}

	[Fact]
	public void Double_click_edits_on_Ok_and_keeps_on_Cancel()
	{
		List<BaseEntry> list = new List<BaseEntry> { Bnc("a") };
		SiteEntryEditor editor = new SiteEntryEditor();
		int changed = 0;
		editor.OnListChanged += (s, e) => changed++;
		using (Form host = Gui.Host(editor))
		{
			editor.list = list;
			// Gui.Edit double-clicks the row and presses Ok once the fill is done. That Ok writes
			// the dialog's fields into the entry and raises one change.
			Gui.Edit(editor, 0, f =>
			{
				Gui.Type(f, "textBoxBncip", "127.0.0.4");
				Gui.Type(f, "textBoxBncport", "2121");
				Check(f, "checkBoxWorking", false);
			});
			// Clearing working changes the row prefix from [x] to [ ]. The port text is stored as
			// the number 2121.
			Assert.Equal(new[] { "[ ] 127.0.0.4" }, Rows(editor));
			Assert.Equal(2121, ((BncEntry)list[0]).port);
			Assert.Equal(1, changed);

			// Cancel leaves both the entry and the change count as they were, although the ip box
			// was retyped.
			Gui.Answering(() => Gui.DoubleClick(editor, 0), f => { Gui.Type(f, "textBoxBncip", "x"); Gui.Click(f, "buttonCancel"); });
			Assert.Equal("127.0.0.4", ((BncEntry)list[0]).ip);
			Assert.Equal(1, changed);
		}
	}

	[Fact]
	public void SiteBookmarkEdit_fields_socks5_bnc_and_pre_sections()
	{
		FtpEntry site = new FtpEntry();
		List<BaseEntry> sections = new List<BaseEntry> { new SectionEntry { name = "MP3" }, new SectionEntry { name = "TV" } };
		List<BaseEntry> proxies = new List<BaseEntry> { new Socks5Entry { name = "p1", ip = "127.0.0.2", port = 1080, username = "u", userpass = "pw", usessl = true } };
		// With a last argument of false, the search path editor is absent. Line-up with the
		// auto-fill test: true removes the pre-section editor instead.
		SiteBookmarkEdit dialog = new SiteBookmarkEdit(site, sections, proxies, false);
		Assert.Empty(dialog.Controls.Find("searchPathEditor1", true));
		Ok(dialog, f =>
		{
			TabControl tabs = Gui.Find<TabControl>(f, "tabControlMain");
			Gui.Type(f, "textBoxFtpName", "mysite");
			Gui.Type(f, "textBoxFtpuser", "me");
			Gui.Type(f, "textBoxFtppass", "secret");
			Check(f, "checkBoxStatl", true);
			Check(f, "checkBoxFtpControlssl", false);
			Check(f, "checkBoxFtpfxpssl", false);
			Gui.Type(f, "textBoxloginTimeout", "45");
			Check(f, "checkBoxWorking", false);

			ComboBox socks = Gui.Find<ComboBox>(f, "comboBoxSockslist");
			// Index 1 is the first proxy, and index 0 stands for no proxy. The site stays
			// untouched until Ok, which is why usesocks is still false here.
			socks.SelectedIndex = 1;
			Assert.False(site.usesocks);

			tabs.SelectedTab = Gui.Find<TabPage>(f, "tabPageEntrys");
			SiteEntryEditor bncs = Gui.Find<SiteEntryEditor>(f, "siteEntryEditor1");
			Gui.Click(bncs, "buttonNew");
			Gui.Edit(bncs, 0, e => { Gui.Type(e, "textBoxBncip", "127.0.0.1"); Gui.Type(e, "textBoxBncport", "21"); });

			tabs.SelectedTab = Gui.Find<TabPage>(f, "tabPagePre");
			SiteSectionConfigEditor pre = Gui.Find<SiteSectionConfigEditor>(f, "siteSectionConfigEditor1");
			Gui.Click(pre, "buttonNew");
			Gui.Edit(pre, 0, e =>
			{
				// Index 1 picks TV, the second of the sections passed in, so the choices follow
				// the list's order.
				Gui.Find<ComboBox>(e, "comboBoxChoose").SelectedIndex = 1;
				Gui.Type(e, "textBoxFtpSection", "tv-x264");
				Gui.Type(e, "textBoxGroupDir", "/groups/tv");
			});
		});
		Assert.Equal("mysite me secret", site.name + " " + site.username + " " + site.userpass);
		Assert.True(site.usesocks);
		Assert.Equal("127.0.0.2:1080 u pw True", site.socks5ip + ":" + site.socks5port + " " + site.socks5user + " " + site.socks5pass + " " + site.socks5ssl);
		// A second dialog on the same site chooses index 0. This clears the proxy fields: the name
		// becomes NONE, the ip is empty, the port is 0 and usesocks is false. The other fields are
		// checked afterwards and survive this second round trip, so the dialog loads the stored
		// values and writes them back.
		Ok(new SiteBookmarkEdit(site, sections, proxies, false), f => Gui.Find<ComboBox>(f, "comboBoxSockslist").SelectedIndex = 0);
		Assert.Equal("NONE: False 0", site.socks5name + site.socks5ip + ": " + site.usesocks + " " + site.socks5port);
		Assert.True(site.usestat);
		Assert.False(site.controlssl);
		Assert.False(site.fxpssl);
		Assert.Equal(45, site.logintimeout);
		Assert.False(site.working);
		Assert.Equal(21, ((BncEntry)Assert.Single(site.entrylist)).port);
		FtpSectionEntry section = (FtpSectionEntry)Assert.Single(site.sectionlist);
		Assert.Equal("TV tv-x264 /groups/tv", section.name + " " + section.sectionname + " " + section.dir);
	}

	[Fact]
	public void SiteBookmarkEdit_auto_fill_search_paths()
	{
		FtpEntry site = new FtpEntry();
		// Passing true swaps the pre-section tab for the auto-fill tab with its search path
		// editor.
		SiteBookmarkEdit dialog = new SiteBookmarkEdit(site, new List<BaseEntry>(), new List<BaseEntry>(), true);
		Assert.Empty(dialog.Controls.Find("siteSectionConfigEditor1", true));
		Ok(dialog, f =>
		{
			Gui.Find<TabControl>(f, "tabControlMain").SelectedTab = Gui.Find<TabPage>(f, "tabPageAuto");
			Gui.Type(f, "textBoxRelInfoFile", "rels.xml");
			SearchPathEditor paths = Gui.Find<SearchPathEditor>(f, "searchPathEditor1");
			Gui.Click(paths, "buttonNew");
			Gui.Edit(paths, 0, e =>
			{
				Gui.Type(e, "textBoxPath", "/today");
				Gui.Type(e, "textBoxdaysback", "3");
				Check(e, "checkBoxdaydir", true);
			});
		});
		SearchPathEntry path = (SearchPathEntry)Assert.Single(site.pathlist);
		Assert.Equal("/today 3 True", path.path + " " + path.daysback + " " + path.isdaydir);
		Assert.Equal("rels.xml", site.reltrackfile);
	}

	[Fact]
	public void SearchPathEdit_and_SearchRegexpEdit_with_their_lists()
	{
		SearchPathEntry path = new SearchPathEntry { daysback = 5 };
		Ok(new SearchPathEdit(path), f =>
		{
			// A non-numeric day count makes Ok keep the dialog open. The Ok helper then clicks Ok
			// again, after 4 has been typed.
			Gui.Type(f, "textBoxdaysback", "many");
			Gui.Click(f, "buttonOk");
			Assert.Equal(DialogResult.None, f.DialogResult);
			Gui.Type(f, "textBoxdaysback", "4");
			SearchRegexpEditor regexps = Gui.Find<SearchRegexpEditor>(f, "searchRegexpEditor1");
			Gui.Click(regexps, "buttonNew");
			Gui.Edit(regexps, 0, e =>
			{
				Gui.Type(e, "textBoxDesc", "tv");
				Gui.Type(e, "textBoxRegexp", ".*HDTV.*");
				Check(e, "checkBoxcase", true);
			});
		});
		Assert.Equal(4, path.daysback);
		SearchRegexEntry regex = (SearchRegexEntry)Assert.Single(path.reglist);
		Assert.Equal("tv .*HDTV.* True", regex.desc + " " + regex.regex + " " + regex.caseinsensitive);

		Ok(new SearchRegexpEdit(regex), f =>
		{
			SearchTargetEditor targets = Gui.Find<SearchTargetEditor>(f, "searchTargetEditor1");
			Gui.Click(targets, "buttonNew");
			// A new search target shows as a single -NEW- row.
			Assert.Equal(new[] { "-NEW-" }, Rows(targets));
			Gui.Edit(targets, 0, e => { Gui.Type(e, "textBoxName", "site2"); Gui.Type(e, "textBoxDir", "/incoming"); });
			SkipRegExpEditor skips = Gui.Find<SkipRegExpEditor>(f, "skipRegExpEditor1");
			Gui.Click(skips, "buttonNew");
			Gui.Edit(skips, 0, e =>
			{
				Gui.Type(e, "textBoxDesc", "no german");
				Gui.Type(e, "textBoxRegexp", "GERMAN");
				Check(e, "checkBoxcase", true);
			});
			// Skip rows show the description, not the pattern.
			Assert.Equal(new[] { "no german" }, Rows(skips));
		});
		SearchTargetEntry target = (SearchTargetEntry)Assert.Single(regex.targetlist);
		Assert.Equal("site2 /incoming", target.sitename + " " + target.path);
		SkipTargetEntry skip = (SkipTargetEntry)Assert.Single(regex.skiplist);
		Assert.Equal("no german GERMAN True", skip.description + " " + skip.regexp + " " + skip.caseinsensitive);
	}

	[Fact]
	public void ExcludeOptionsEdit_flags_buffer_size_and_both_lists()
	{
		// Passing true seeds defaults: at least two complete-dir entries, since row 1 is edited,
		// and the two dir-list patterns that the new row joins as the third.
		ExcludeDir options = new ExcludeDir(true);
		Ok(new ExcludeOptionsEdit(options), f =>
		{
			Check(f, "checkBoxInfo", true);
			Check(f, "checkBoxWarning", false);
			Check(f, "checkBoxError", false);
			Gui.Type(f, "textBoxBuffersize", "big");
			Gui.Click(f, "buttonOk");
			Assert.Equal(DialogResult.None, f.DialogResult);
			// The rejected buffer size stops every write: showInfo stays false although its box
			// was checked before Ok.
			Assert.False(options.showInfo);
			Gui.Type(f, "textBoxBuffersize", "8192");
			ExcludeCompleteDirEditor complete = Gui.Find<ExcludeCompleteDirEditor>(f, "excludeCompleteDirEditor1");
			Gui.Edit(complete, 1, e => Gui.Type(e, "textBoxDir", "proof"));
			ExcludeDirListEditor listed = Gui.Find<ExcludeDirListEditor>(f, "excludeDirListEditor1");
			Gui.Click(listed, "buttonNew");
			Gui.Edit(listed, 2, e => Gui.Type(e, "textBoxDir", "^_"));
			Assert.Equal(new[] { "\\[IMDB\\].*", "NUKED.*", "^_" }, Rows(listed));
		});
		Assert.Equal("True False False 8192", options.showInfo + " " + options.showWarning + " " + options.showError + " " + options.buffersize);
		Assert.Equal("proof", ((CompleteExcludeDir)options.completeexdir[1]).dir);
		Assert.Equal("^_", ((DirListExcludeDir)options.dirlistexdirs[2]).dir);
	}

	[Fact]
	public void Socks5Editor_with_Socks5Edit()
	{
		List<BaseEntry> list = new List<BaseEntry>();
		Socks5Editor editor = new Socks5Editor();
		using (Form host = Gui.Host(editor))
		{
			editor.list = list;
			Gui.Click(editor, "buttonNew");
			Gui.Edit(editor, 0, f =>
			{
				Gui.Type(f, "textBoxName", "proxy");
				Gui.Type(f, "textBoxIp", "127.0.0.1");
				Gui.Type(f, "textBoxPort", "1080");
				Gui.Type(f, "textBoxUser", "u");
				Gui.Type(f, "textBoxPass", "p");
				Check(f, "checkBoxSsl", true);
				// The password box masks its text.
				Assert.Equal('*', Gui.Find<TextBox>(f, "textBoxPass").PasswordChar);
			});
			Assert.Equal(new[] { "proxy" }, Rows(editor));
			Gui.Answering(() => Gui.DoubleClick(editor, 0), f =>
			{
				Gui.Type(f, "textBoxPort", "none");
				Gui.Type(f, "textBoxIp", "127.0.0.9");
				Gui.Click(f, "buttonOk");
				Assert.Equal(DialogResult.None, f.DialogResult);
				Gui.Click(f, "buttonCancel");
			});
		}
		Socks5Entry proxy = (Socks5Entry)list[0];
		Assert.Equal("127.0.0.1 1080 u p True", proxy.ip + " " + proxy.port + " " + proxy.username + " " + proxy.userpass + " " + proxy.usessl);
	}

	[Fact]
	public void IrcChannelEditor_with_and_without_auto_fill()
	{
		List<BaseEntry> list = new List<BaseEntry> { new IrcChannel { name = "#a", defaultsite = "s", maxsize = 3 } };
		IrcChannelEditor editor = new IrcChannelEditor();
		using (Form host = Gui.Host(editor))
		{
			editor.list = list;
			// The flag is read each time a row is opened. Switching it between two edits of the
			// same entry changes the dialog: the auto-fill group appears, holding the stored
			// defaultsite.
			editor.ShowAutoFill = false;
			Gui.Edit(editor, 0, f =>
			{
				Assert.Empty(f.Controls.Find("groupBoxAuto", true));
				Gui.Type(f, "textBoxName", "#b");
				Gui.Type(f, "textBoxKey", "k");
				Gui.Type(f, "textBoxBlowkey", "bk");
			});
			editor.ShowAutoFill = true;
			Gui.Edit(editor, 0, f =>
			{
				Assert.Equal("s", Gui.Find<TextBox>(f, "textBoxSite").Text);
				Gui.Type(f, "textBoxDir", "/d");
				Gui.Type(f, "textBoxMaxsize", "700");
				Check(f, "checkBoxNoleech", true);
			});
			Assert.Equal(new[] { "#b" }, Rows(editor));
		}
		IrcChannel channel = (IrcChannel)list[0];
		// The values from both edits add up in the one entry.
		Assert.Equal("#b k bk s /d 700 True", channel.name + " " + channel.key + " " + channel.blowkey + " " + channel.defaultsite + " " + channel.defaultdir + " " + channel.maxsize + " " + channel.usenoleech);
	}

	[Fact]
	public void UserEdit_ip_patterns_and_login()
	{
		socks5.Socks5.UserEntry user = new socks5.Socks5.UserEntry();
		user.iprangelist.Add("^10\\..*");
		// The dialog is shown modeless, and its buttons are clicked directly. Ok writes the login
		// fields.
		UserEdit dialog = new UserEdit(user);
		dialog.Show();
		// This first Add, made before anything is typed, adds nothing, as the two-item list below
		// shows.
		Gui.Click(dialog, "buttonIpadd");
		Gui.Type(dialog, "textBoxIprange", "^192\\.168\\..*");
		Gui.Click(dialog, "buttonIpadd");
		Assert.Equal(new[] { "^10\\..*", "^192\\.168\\..*" }, user.iprangelist.ToArray());
		Gui.Find<ListBox>(dialog, "listBoxIprange").SelectedIndex = 0;
		// Del removes the selected pattern from the user's list itself.
		Gui.Click(dialog, "buttonIpdel");
		Assert.Equal(new[] { "^192\\.168\\..*" }, user.iprangelist.ToArray());
		Gui.Type(dialog, "textBoxUsername", "bob");
		Gui.Type(dialog, "textBoxUserpass", "pw");
		Gui.Type(dialog, "textBoxUserident", "id");
		Gui.Click(dialog, "buttonOk");
		Assert.Equal("bob pw id", user.username + " " + user.userpass + " " + user.userident);
		dialog.Dispose();
	}

	[Fact]
	public void SiteSectionEdit_writes_the_name()
	{
		SectionEntry section = new SectionEntry { name = "old" };
		Ok(new SiteSectionEdit(section), f =>
		{
			// Ok and Cancel must not overlap, so that each one stays clickable.
			Assert.False(Gui.Find<Button>(f, "buttonOk").Bounds.IntersectsWith(Gui.Find<Button>(f, "buttonCancel").Bounds));
			Gui.Type(f, "textBoxSection", "0DAY");
		});
		Assert.Equal("0DAY", section.name);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PassForm_with_and_without_the_retype_box(bool retype)
	{
		using (PassForm form = new PassForm(retype))
		{
			form.Show();
			// The retype box is shown only when the form is built with retype set.
			Assert.Equal(retype, form.textBoxPass2.Visible);
			Assert.NotNull(Gui.Find<PictureBox>(form, "pictureBox1").Image);
			form.textBoxPass1.Text = "pw";
			Gui.Click(form, "buttonOk");
			Assert.Equal(DialogResult.OK, form.DialogResult);
		}
	}
}
