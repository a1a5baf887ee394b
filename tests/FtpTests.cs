/*
 * Runs the FTP client against real servers held by a shared Servers fixture. A test creates files
 * under servers.Home directly on disk, logs in, and checks both the client's results and the disk.
 * ChangeDir shows how many calls split their result: the return value says whether the exchange
 * completed, while the ok flag and lastcode say whether the server accepted it. Some tests open
 * their own loopback listener instead, to control exactly when the server answers and what it
 * says.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BaseList;
using Xunit;

/// <summary>
/// xUnit gives every class in the collection the same Servers instance and does not run them in
/// parallel, so sharing Home is possible.
/// </summary>
[Collection("servers")]
public class FtpTests
{
	private readonly Servers servers;

	public FtpTests(Servers servers)
	{
		this.servers = servers;
	}

	private ftp.Ftp Login(FtpEntry site)
	{
		ftp.Ftp f = new ftp.Ftp();
		// With -1, Login picks the entry itself and falls back past entries that do not answer.
		Assert.True(f.Login(site, -1));
		return f;
	}

	/// <summary>Creates a file of the given size under the ftp home.</summary>
	private void Put(string path, int size)
	{
		string full = Path.Combine(servers.Home, path);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		// File.WriteAllText writes UTF-8, where 'x' is one byte, so the file length equals size.
		File.WriteAllText(full, new string('x', size));
	}

	[Fact]
	public void Login_then_MakeDir_and_ChangeDir()
	{
		ftp.Ftp f = Login(servers.Site(false));
		bool ok = false;
		Assert.True(f.MakeDir("made", ref ok));
		Assert.True(ok);
		Assert.True(Directory.Exists(Path.Combine(servers.Home, "made")));
		Assert.True(f.ChangeDir("made", ref ok));
		Assert.True(ok);
		f.Logoff();
	}

	[Fact]
	public void Login_through_socks5_with_user_and_password()
	{
		FtpEntry site = servers.Site(false);
		site.usesocks = true;
		site.socks5ip = "127.0.0.1";
		site.socks5port = servers.SocksPort;
		site.socks5user = Servers.SocksUser;
		site.socks5pass = Servers.SocksPass;
		ftp.Ftp f = Login(site);
		bool ok = false;
		Assert.True(f.ChangeDir("/", ref ok));
		Assert.True(ok);
		f.Logoff();

		site.socks5pass = "wrong";
		Assert.False(new ftp.Ftp().Login(site, -1));
	}

	[Fact]
	public void Login_picks_the_bnc_entry()
	{
		FtpEntry site = servers.Site(true);
		// An entry marked not working is skipped, so the login still goes through the next one.
		site.entrylist.Insert(0, new BncEntry { ip = "127.0.0.1", port = Servers.FreePort(), working = false });
		Login(site).Logoff();

		// A dead entry still marked working: -1 falls back to the next one, a number does not.
		((BncEntry)site.entrylist[0]).working = true;
		Assert.False(new ftp.Ftp().Login(site, 0));
		Login(site).Logoff();

		site.working = false;
		// A site marked not working fails to log in, whatever its entries are.
		Assert.False(new ftp.Ftp().Login(site, -1));
	}

	[Fact]
	public void Login_with_a_wrong_password_fails_with_530()
	{
		FtpEntry site = servers.Site(true);
		site.userpass = "wrong";
		ftp.Ftp f = new ftp.Ftp();
		Assert.False(f.Login(site, -1));
		Assert.Equal(530, f.lastcode);
	}

	[Fact]
	public void Command_and_ChangeDir_to_an_existing_and_a_missing_dir()
	{
		Directory.CreateDirectory(Path.Combine(servers.Home, "cwd/sub"));
		ftp.Ftp f = Login(servers.Site(true));
		string reply = "";
		int code = 0;
		Assert.True(f.Command("NOOP", ref reply, ref code));
		Assert.Equal(200, code);

		bool ok = false;
		Assert.True(f.ChangeDir("/cwd/sub", ref ok));
		Assert.True(ok);
		// A successful change ends on a 257 reply, and a missing dir on 550, while the call itself
		// still returns true.
		Assert.Equal(257, f.lastcode);
		Assert.True(f.ChangeDir("/cwd/missing", ref ok));
		Assert.False(ok);
		Assert.Equal(550, f.lastcode);
		f.Logoff();
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void DirList_by_LIST_with_and_without_ssl_and_by_STAT(bool dirlistssl, bool usestat)
	{
		// The name is built from the parameters, for example list-TrueFalse, so that the runs do
		// not share a directory under the common Home.
		string dir = "list-" + dirlistssl + usestat;
		Put(dir + "/a.rar", 7);
		Directory.CreateDirectory(Path.Combine(servers.Home, dir, "Sub Dir"));
		FtpEntry site = servers.Site(true);
		site.dirlistssl = dirlistssl;
		site.usestat = usestat;
		ftp.Ftp f = Login(site);
		bool ok = false;
		Assert.True(f.ChangeDir("/" + dir, ref ok));
		string[] list = null;
		Assert.True(f.DirList(ref list, ref ok));
		Assert.True(ok);
		// In a Unix-style line, split on spaces, field 4 is the size: permissions, links, owner,
		// group, size. This checks the 7 bytes of a.rar. The next check makes sure a name
		// containing a space is kept whole.
		Assert.Contains(list, l => l.StartsWith("-") && l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[4] == "7" && l.EndsWith(" a.rar"));
		Assert.Contains(list, l => l.StartsWith("d") && l.EndsWith(" Sub Dir"));
		f.Logoff();
	}

	[Fact]
	public void DirSize_counts_files_dirs_and_bytes_and_skips_excluded_and_marker_dirs()
	{
		Put("size/a.r00", 100);
		Put("size/CD1/b.r00", 20);
		Put("size/CD1/Deep/c.r00", 3);
		Put("size/NUKED-old/skipped", 1000);
		Put("size/[REL] - ( 1M 2F - COMPLETE ) - [REL]/skipped", 1000);
		Put("size/[REL] - 50% Complete - [REL]/skipped", 1000);
		ftp.Ftp f = Login(servers.Site(true));
		long size = 0;
		int files = 0, dirs = 0;
		bool ok = false;
		// Trace: 100 + 20 + 3 = 123 bytes in 3 files, and the dirs are CD1 and Deep. The NUKED dir
		// and both marker dirs are skipped, together with their 1000-byte files.
		Assert.True(f.DirSize("/size", ref size, ref files, ref dirs, ref ok));
		Assert.True(ok);
		Assert.Equal(123, size);
		Assert.Equal(3, files);
		Assert.Equal(2, dirs);
		f.Logoff();
	}

	[Fact]
	public void CompleteCheck_complete_incomplete_and_excluded_subdir()
	{
		Directory.CreateDirectory(Path.Combine(servers.Home, "done/[REL] - ( 1M 2F - COMPLETE ) - [REL]"));
		Directory.CreateDirectory(Path.Combine(servers.Home, "done/Sample/[REL] - 10% Complete - [REL]"));
		Directory.CreateDirectory(Path.Combine(servers.Home, "half/[REL] - 50% Complete - [REL]"));
		ftp.Ftp f = Login(servers.Site(true));

		List<string> list = new List<string>();
		bool complete = false;
		// The complete marker is at the top. The incomplete marker under Sample is ignored, so the
		// result is complete.
		Assert.True(f.CompleteCheck("/done", ref list, ref complete));
		Assert.True(complete);
		Assert.Equal(new[] { "/done is complete" }, list);

		list.Clear();
		Assert.True(f.CompleteCheck("/half", ref list, ref complete));
		Assert.False(complete);
		Assert.Equal(new[] { "/half is incomplete ([REL] - 50% Complete - [REL])" }, list);

		// a complete CD2 does not undo an incomplete CD1
		Directory.CreateDirectory(Path.Combine(servers.Home, "multi/CD1/[REL] - 40% Complete - [REL]"));
		Directory.CreateDirectory(Path.Combine(servers.Home, "multi/CD2/[REL] - ( 1M 2F - COMPLETE ) - [REL]"));
		list.Clear();
		// Each CD dir gets its own line, in order, and a single incomplete part makes the whole
		// result incomplete.
		Assert.True(f.CompleteCheck("/multi", ref list, ref complete));
		Assert.False(complete);
		Assert.Equal(new[] { "/multi/CD1 is incomplete ([REL] - 40% Complete - [REL])", "/multi/CD2 is complete" }, list);
		f.Logoff();
	}

	[Fact]
	public void FxpDir_copies_a_release_between_two_logins()
	{
		Put("src/rel/a.sfv", 10);
		Put("src/rel/b.r00", 3000);
		Put("src/rel/CD2/c.r01", 500);
		Put("src/rel/same.nfo", 40);
		FtpEntry source = servers.Site(true);
		source.fxpssl = false;
		ftp.Ftp from = Login(source);
		ftp.Ftp to = Login(servers.Site(true));
		bool ok = false;
		Assert.True(to.MakeDir("/dst", ref ok));
		Assert.True(to.MakeDir("/dst/rel", ref ok));
		Put("dst/rel/same.nfo", 40);
		// The destination copy has the same size as the source but different content.
		File.WriteAllText(Path.Combine(servers.Home, "dst/rel/same.nfo"), new string('y', 40));

		int files = 0;
		long bytes = 0;
		// Trace: 10 + 3000 + 500 = 3510 bytes in 3 files. same.nfo already exists with the same
		// size, so it is skipped and keeps its y content.
		Assert.True(from.FxpDir(to, "/src/rel", "/dst", "rel", ref ok, ref files, ref bytes));
		Assert.True(ok);
		Assert.Equal(3, files);
		Assert.Equal(3510, bytes);
		Assert.Equal(3000, new FileInfo(Path.Combine(servers.Home, "dst/rel/b.r00")).Length);
		Assert.Equal(500, new FileInfo(Path.Combine(servers.Home, "dst/rel/CD2/c.r01")).Length);
		Assert.Equal(new string('y', 40), File.ReadAllText(Path.Combine(servers.Home, "dst/rel/same.nfo")));
		from.Logoff();
		to.Logoff();
	}

	[Fact]
	public void RelInfoFile_round_trip_and_a_missing_file_is_written_empty()
	{
		ftp.Ftp f = new ftp.Ftp();
		string file = Path.Combine(servers.Dir, "relinfo.xml");
		List<ReleaseInfo> rels = new List<ReleaseInfo> { new ReleaseInfo { name = "Some.Rel", tries = 2, complete = true } };
		Assert.True(f.WriteRelInfoFile(file, rels));
		List<ReleaseInfo> back = null;
		Assert.True(f.ReadRelInfoFile(file, ref back));
		Assert.Equal("Some.Rel", back[0].name);
		Assert.Equal(2, back[0].tries);
		Assert.True(back[0].complete);

		string missing = Path.Combine(servers.Dir, "missing.xml");
		List<ReleaseInfo> empty = new List<ReleaseInfo>();
		// Reading a missing file succeeds. When the list passed in is null, it comes back as an
		// empty list.
		Assert.True(f.ReadRelInfoFile(missing, ref empty));
		back = null;
		Assert.True(f.ReadRelInfoFile(missing, ref back));
		Assert.Empty(back);
	}

	[Fact]
	public void Abort_ends_a_wait()
	{
		// The listener accepts but never sends a greeting, so Login waits.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		FtpEntry site = servers.Site(false);
		site.entrylist[0] = new BncEntry { ip = "127.0.0.1", port = ((IPEndPoint)silent.LocalEndpoint).Port };
		site.logintimeout = 60;
		ftp.Ftp f = new ftp.Ftp();
		bool result = true;
		Thread login = new Thread(() => result = f.Login(site, -1));
		Stopwatch watch = Stopwatch.StartNew();
		login.IsBackground = true;
		login.Start();
		using (TcpClient peer = silent.AcceptTcpClient())
		{
			// The abort is set only after the connection is accepted, so it hits Login while it
			// waits for the greeting.
			f.abort = true;
			Assert.True(login.Join(10000));
		}
		Assert.False(result);
		// The wait ended far below the 60-second login timeout, which shows that the abort, not
		// the timeout, stopped it.
		Assert.True(watch.Elapsed.TotalSeconds < 20);
		silent.Stop();

		// Login clears the abort again.
		Assert.True(f.Login(servers.Site(false), -1));

		// pure-ftpd answers LIST only once the data connection is open: the command waits, holding
		// ftplock, and the abort still ends the wait at once.
		string reply = "", pasv = "";
		int code = 0;
		Assert.True(f.Command("PASV", ref pasv, ref code));
		Thread list = new Thread(() => result = f.Command("LIST", ref reply, ref code));
		list.IsBackground = true;
		list.Start();
		object ftplock = typeof(ftp.Ftp).GetField("ftplock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
		DateTime end = DateTime.Now.AddSeconds(5);
		// Loops while the lock is still free. It ends once the LIST thread holds ftplock, and
		// fails after 5 seconds.
		while (Monitor.TryEnter(ftplock))
		{
			Monitor.Exit(ftplock);
			Assert.True(DateTime.Now < end);
			Thread.Sleep(10);
		}
		watch.Restart();
		f.abort = true;
		Assert.True(list.Join(3000));
		Assert.False(result);
		Assert.True(watch.Elapsed.TotalSeconds < 3);
		// the data connection lets pure-ftpd end LIST, so the session ends at Logoff
		string[] hostport = pasv.Split('(', ')')[1].Split(',');
		new TcpClient("127.0.0.1", int.Parse(hostport[4]) * 256 + int.Parse(hostport[5])).Close();
		f.Logoff();
	}

	[Fact]
	public void Logoff_sends_QUIT_and_closes()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		FtpEntry site = servers.Site(false);
		site.entrylist[0] = new BncEntry { ip = "127.0.0.1", port = ((IPEndPoint)listener.LocalEndpoint).Port };
		ftp.Ftp f = new ftp.Ftp();
		bool result = false;
		Thread login = new Thread(() => result = f.Login(site, -1));
		login.IsBackground = true;
		login.Start();
		using (TcpClient peer = listener.AcceptTcpClient())
		{
			// A scripted server: it sends a 220 greeting, then reads and answers four commands in
			// turn.
			StreamReader r = new StreamReader(peer.GetStream(), Encoding.ASCII);
			StreamWriter w = new StreamWriter(peer.GetStream(), Encoding.ASCII) { AutoFlush = true };
			// Without this timeout, a read waiting for a line that never comes would hang the
			// test.
			peer.ReceiveTimeout = 10000;
			w.Write("220 hello\r\n");
			foreach (string answer in new[] { "331 pass", "230 in", "200 type", "200 prot" })
			{
				r.ReadLine();
				w.Write(answer + "\r\n");
			}
			Assert.True(login.Join(10000));
			Assert.True(result);
			f.Logoff();
			Assert.Equal("QUIT", r.ReadLine());
			// After QUIT the client closes the connection, so the next read sees the end of the
			// stream.
			Assert.Null(r.ReadLine());
		}
		string reply = "";
		int code = 0;
		// Once logged off, any command fails.
		Assert.False(f.Command("NOOP", ref reply, ref code));
		listener.Stop();
	}
}
