using System;
using System.IO;
using BaseList;
using Xunit;

public class XmlFileTests : IDisposable
{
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
		list.AddBnc("site1", "10.0.0.1", 2100);
		Assert.True(list.WriteFile(typeof(FtpEntryList), file));
		Assert.NotEqual(0x1f, File.ReadAllBytes(file)[0]);

		FtpEntryList back = new FtpEntryList();
		back.setdeskey("config password");
		Assert.True(back.ReadFile(typeof(FtpEntryList), file));
		FtpEntry site = null;
		Assert.True(back.GetSite("site1", ref site));
		Assert.Equal("pass", site.userpass);
		Assert.Equal(2100, ((BncEntry)site.entrylist[0]).port);
	}
}
