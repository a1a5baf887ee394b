/*
 * Tests the XmlFile list classes and their helpers with no servers involved. Lists are written to
 * files and read back, both with and without a key from setdeskey. The tests also cover fields
 * that are reset on reading, a missing file, a wrong key, the site, bouncer and section lookups,
 * the ExcludeDir defaults, and the hash and hex helpers. xUnit builds a new instance for each
 * test, so each test gets a fresh temp folder from the constructor, and Dispose removes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using BaseList;
using xmlfile;
using Xunit;

public class XmlFileTests : IDisposable
{
	/// <summary>
	/// The GUID keeps folders apart, so the files of one test never meet those of another.
	/// </summary>
	private readonly string dir = Path.Combine(Path.GetTempPath(), "obrolin-xml-" + Guid.NewGuid().ToString("N"));

	public XmlFileTests()
	{
		Directory.CreateDirectory(dir);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	[Fact]
	public void FtpEntryList_with_password_is_written_and_read_back()
	{
		string file = Path.Combine(dir, "sites.xml");
		FtpEntryList list = new FtpEntryList();
		list.setdeskey("config password");
		list.AddSite("site1", "glftpd", "user", "pass");
		list.AddBnc("site1", "127.0.0.3", 2100);
		Assert.True(list.WriteFile(typeof(FtpEntryList), file));
		// 0x1f is the first byte of a gzip header, so this checks that the written file does not
		// start as a gzip stream.
		Assert.NotEqual(0x1f, File.ReadAllBytes(file)[0]);

		FtpEntryList back = new FtpEntryList();
		back.setdeskey("config password");
		Assert.True(back.ReadFile(typeof(FtpEntryList), file));
		FtpEntry site = null;
		Assert.True(back.GetSite("site1", ref site));
		Assert.Equal("pass", site.userpass);
		Assert.Equal(2100, ((BncEntry)site.entrylist[0]).port);
	}

	/// <summary>
	/// Builds one instance of every list class and fills nested children, including fields that
	/// only matter at run time. The round-trip test expects those fields to come back reset after
	/// reading: relinfo, working, the shared socks5list, blowkey, authed, joined and userlist.
	/// </summary>
	private static XmlFile[] AllLists()
	{
		FtpEntryList sites = new FtpEntryList();
		sites.AddSite("site1", "type", "user", "pass");
		FtpEntry site = (FtpEntry)sites.ftpentrylist[0];
		site.AddBnc("127.0.0.1", 21);
		site.sectionlist.Add(new FtpSectionEntry { name = "TV", sectionname = "tv", dir = "/tv" });
		SearchRegexEntry regex = new SearchRegexEntry { regex = ".*", desc = "all" };
		regex.skiplist.Add(new SkipTargetEntry { regexp = "nuked", caseinsensitive = true });
		regex.targetlist.Add(new SearchTargetEntry { sitename = "site2", path = "/in" });
		SearchPathEntry path = new SearchPathEntry { path = "/today", isdaydir = true, daysback = 2 };
		path.reglist.Add(regex);
		site.pathlist.Add(path);
		// This entry is set only so the round-trip test can show that relinfo comes back empty.
		site.relinfo.Add(new ReleaseInfo { name = "runtime only" });

		SectionList sections = new SectionList();
		sections.sectionlist.Add(new SectionEntry { name = "MP3" });
		SkipList skips = new SkipList();
		skips.skiplist.Add(new SkipTargetEntry { regexp = "^x", description = "x" });
		ExcludeList excludes = new ExcludeList();
		excludes.excludelist.Add(new ExcludeDir(true) { buffersize = 1024 });
		Socks5List proxies = new Socks5List();
		proxies.socks5list.Add(new Socks5Entry { name = "p", ip = "127.0.0.1", port = 1080, working = false });
		Socks5OptionsList socksOptions = new Socks5OptionsList();
		// This shares the list object of proxies; after reading back it is expected to be null.
		Socks5Options options = new Socks5Options { listenport = 1080, socks5list = proxies.socks5list };
		options.socks5user.Add(new Socks5User());
		options.socks5user.Add(new IpRange());
		socksOptions.socks5optionslist.Add(options);
		IrcOptionsList irc = new IrcOptionsList();
		IrcOptions ircOptions = new IrcOptions { nick = "n", port = 6667 };
		ircOptions.ircuser.Add(new IrcUser { nick = "u", blowkey = "runtime only", authed = true });
		IrcChannel channel = new IrcChannel { name = "#c", maxsize = 5, joined = true };
		channel.userlist.Add("runtime only");
		ircOptions.ircchannel.Add(channel);
		irc.ircoptionslist.Add(ircOptions);
		return new XmlFile[] { sites, sections, skips, excludes, proxies, socksOptions, irc };
	}

	/// <summary>
	/// Serializing both objects to text compares everything XmlSerializer writes. Fields the
	/// serializer skips are left out of the comparison, so the reset runtime fields are checked on
	/// their own.
	/// </summary>
	private static string Xml(XmlFile list)
	{
		StringWriter w = new StringWriter();
		new XmlSerializer(list.GetType()).Serialize(w, list);
		return w.ToString();
	}

	/// <summary>
	/// The empty string means setdeskey is never called, so the no-key path and the keyed path each
	/// get one run.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("config password")]
	public void Every_list_class_round_trips_with_nested_entries(string password)
	{
		foreach (XmlFile list in AllLists())
		{
			string file = Path.Combine(dir, list.GetType().Name + ".xml");
			// Both sides must use the same key; without it the file could not be read back.
			if (password != "") list.setdeskey(password);
			Assert.True(list.WriteFile(list.GetType(), file));
			// Each class is rebuilt through its parameterless constructor, so ReadFile alone has
			// to restore the contents.
			XmlFile back = (XmlFile)Activator.CreateInstance(list.GetType());
			if (password != "") back.setdeskey(password);
			Assert.True(back.ReadFile(list.GetType(), file));
			Assert.Equal(Xml(list), Xml(back));

			// After reading, the runtime fields hold their defaults: relinfo is empty, working is
			// true, the options' socks5list is null, blowkey is "", authed and joined are false,
			// and userlist is empty.
			if (back is FtpEntryList) Assert.Empty(((FtpEntry)((FtpEntryList)back).ftpentrylist[0]).relinfo);
			if (back is Socks5List) Assert.True(((Socks5Entry)((Socks5List)back).socks5list[0]).working);
			if (back is Socks5OptionsList) Assert.Null(((Socks5Options)((Socks5OptionsList)back).socks5optionslist[0]).socks5list);
			if (back is IrcOptionsList)
			{
				IrcOptions o = (IrcOptions)((IrcOptionsList)back).ircoptionslist[0];
				Assert.Equal("", ((IrcUser)o.ircuser[0]).blowkey);
				Assert.False(((IrcUser)o.ircuser[0]).authed);
				Assert.False(((IrcChannel)o.ircchannel[0]).joined);
				Assert.Empty(((IrcChannel)o.ircchannel[0]).userlist);
			}
		}
	}

	[Fact]
	public void ReadFile_of_a_missing_file_writes_an_empty_one()
	{
		// ReadFile on a missing file still returns true and creates the file, which the second
		// read loads.
		string file = Path.Combine(dir, "new.xml");
		SectionList list = new SectionList();
		list.setdeskey("pw");
		Assert.True(list.ReadFile(typeof(SectionList), file));
		Assert.True(File.Exists(file));

		SectionList back = new SectionList();
		// The pre-added entry shows that reading the empty file replaces the list contents instead
		// of adding to them.
		back.sectionlist.Add(new SectionEntry());
		back.setdeskey("pw");
		Assert.True(back.ReadFile(typeof(SectionList), file));
		Assert.Empty(back.sectionlist);
	}

	[Fact]
	public void A_wrong_password_fails_with_a_message_and_keeps_the_list()
	{
		string file = Path.Combine(dir, "secret.xml");
		SkipList list = new SkipList();
		list.setdeskey("right");
		list.skiplist.Add(new SkipTargetEntry { regexp = "a" });
		Assert.True(list.WriteFile(typeof(SkipList), file));

		SkipList other = new SkipList();
		other.setdeskey("wrong");
		SkipTargetEntry mine = new SkipTargetEntry();
		other.skiplist.Add(mine);
		bool result = true;
		// Gui.Answering runs the read and closes each form passed to its callback; the list it
		// returns must hold exactly one entry.
		List<string> dialogs = Gui.Answering(() => result = other.ReadFile(typeof(SkipList), file), f => f.Close());
		Assert.False(result);
		Assert.Single(dialogs);
		// A failed read must keep the very same entry object, not a copy or an empty list.
		Assert.Same(mine, Assert.Single(other.skiplist));
	}

	[Fact]
	public void FtpEntryList_and_FtpEntry_helpers()
	{
		FtpEntryList list = new FtpEntryList();
		list.AddSite("a", "t", "u", "p");
		// A second site with an existing name is ignored, so the first one keeps the username "u".
		list.AddSite("a", "t2", "u2", "p2");
		Assert.Single(list.ftpentrylist);
		FtpEntry site = null;
		// A miss returns false and leaves site as it was.
		Assert.False(list.GetSite("b", ref site));
		Assert.Null(site);
		Assert.True(list.GetSite("a", ref site));
		Assert.Equal("u", site.username);

		list.AddBnc("a", "h", 1);
		// GetSite returned the stored entry, so both AddBnc paths reach the same list; repeating
		// host h with port 1 adds nothing, so only ports 1 and 2 remain.
		site.AddBnc("h", 1);
		site.AddBnc("h", 2);
		Assert.Equal(2, site.entrylist.Count);
		((BncEntry)site.entrylist[0]).working = false;
		BncEntry bnc = null;
		Assert.True(site.GetBnc(ref bnc));
		Assert.Equal(2, bnc.port);
		((BncEntry)site.entrylist[1]).working = false;
		// With no working bouncer the result is false, and bnc still holds the port 2 entry.
		Assert.False(site.GetBnc(ref bnc));
		Assert.Equal(2, bnc.port);

		site.sectionlist.Add(new FtpSectionEntry { name = "TV", sectionname = "tv1", dir = "/a" });
		site.sectionlist.Add(new FtpSectionEntry { name = "TV", sectionname = "tv2", dir = "/b" });
		// Matching on the section name is case-sensitive: "TV" matches and "tv" does not.
		Assert.True(site.HasSectionEntry("TV"));
		Assert.False(site.HasSectionEntry("tv"));
		string section = "keep", sectiondir = "keep";
		// An unknown section leaves both ref values unchanged.
		site.GetSectionInfo("MP3", ref section, ref sectiondir);
		Assert.Equal("keep", section);
		Assert.Equal("keep", sectiondir);
		// When two entries share a name, the later one supplies the values: tv2 and /b.
		site.GetSectionInfo("TV", ref section, ref sectiondir);
		Assert.Equal("tv2", section);
		Assert.Equal("/b", sectiondir);
	}

	[Fact]
	public void ExcludeDir_defaults()
	{
		ExcludeDir filled = new ExcludeDir(true);
		// The complete-exclude defaults have three patterns, the directory-list defaults have two
		// (no "sample"), and the parameterless constructor leaves the list empty.
		Assert.Equal(new[] { "\\[IMDB\\].*", "sample", "NUKED.*" }, filled.completeexdir.ConvertAll(d => ((CompleteExcludeDir)d).dir).ToArray());
		Assert.Equal(new[] { "\\[IMDB\\].*", "NUKED.*" }, filled.dirlistexdirs.ConvertAll(d => ((DirListExcludeDir)d).dir).ToArray());
		Assert.Empty(new ExcludeDir().completeexdir);
	}

	[Fact]
	public void Hash_and_hex_helpers()
	{
		XmlFile x = new XmlFile();
		// These are the standard MD5 and SHA-1 test values for "abc", returned as lowercase hex.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", x.getMD5("abc"));
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", x.getSHA1("abc"));
		Assert.Equal("00ab7f", x.byte2hex(new byte[] { 0x00, 0xab, 0x7f }));
		Assert.Equal(new byte[] { 0x00, 0xab, 0x7f }, x.hex2byte("00AB7F"));
		// Input that is not hex gives an empty array rather than an exception.
		Assert.Empty(x.hex2byte("zz"));
	}
}
