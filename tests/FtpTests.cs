using System;
using System.IO;
using BaseList;
using Xunit;

[Collection("servers")]
public class FtpTests
{
	private readonly Servers servers;

	public FtpTests(Servers servers)
	{
		this.servers = servers;
	}

	[Fact]
	public void Login_then_MakeDir_and_ChangeDir()
	{
		ftp.Ftp f = new ftp.Ftp();
		Assert.True(f.Login(servers.Site(false), -1));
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
		ftp.Ftp f = new ftp.Ftp();
		Assert.True(f.Login(site, -1));
		bool ok = false;
		Assert.True(f.ChangeDir("/", ref ok));
		Assert.True(ok);
		f.Logoff();
	}
}
