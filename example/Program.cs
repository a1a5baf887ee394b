/*
 * Every failure before the listing returns 1, and the finally block runs SSLBaseStop after
 * SSLBaseInit on every return, early ones included. Exit code 0 needs ChangeDir and DirList both
 * to return true and to leave ok true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseList;

// The calling program's part: TLS set up once, the config password asked, the site list read
// (and written back after editing), one site edited, logged in to and listed.
static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		string file = args.Length > 0 ? args[0] : "sites.xml";
		obroLin.NetSock.SSLBaseInit();
		try
		{
			ObroLin.PassForm pass = new ObroLin.PassForm(true);
			// Cancelling the dialog and typing two different passwords both end the run before any
			// file is read.
			if (pass.ShowDialog() != DialogResult.OK || pass.textBoxPass1.Text != pass.textBoxPass2.Text)
			{
				Console.Error.WriteLine("No password, or the two did not match.");
				return 1;
			}

			FtpEntryList sites = new FtpEntryList();
			sites.setdeskey(pass.textBoxPass1.Text);
			if (!sites.ReadFile(typeof(FtpEntryList), file)) return 1;
			// Index 0 is read below, so an empty list first gets a site through AddSite and
			// AddBnc.
			if (sites.ftpentrylist.Count == 0)
			{
				sites.AddSite("local", "", "anonymous", "");
				sites.AddBnc("local", "127.0.0.1", 21);
			}

			FtpEntry site = (FtpEntry)sites.ftpentrylist[0];
			ObroLin.SiteBookmarkEdit edit = new ObroLin.SiteBookmarkEdit(site, new List<BaseEntry>(), new List<BaseEntry>(), false);
			edit.ShowDialog();
			sites.WriteFile(typeof(FtpEntryList), file);

			ftp.Ftp.OnWarning += (sender, e) => Console.Error.WriteLine(e.message);
			ftp.Ftp client = new ftp.Ftp();
			if (!client.Login(site, -1))
			{
				Console.Error.WriteLine("Login to " + site.name + " failed: " + client.lastmsg);
				return 1;
			}

			string[] list = null;
			bool ok = false;
			// The && chain stops at the first false result or false ok, so DirList runs only after
			// the change to the root succeeded.
			if (client.ChangeDir("/", ref ok) && ok && client.DirList(ref list, ref ok) && ok)
			{
				foreach (string line in list) Console.WriteLine(line);
			}
			client.Logoff();
			return ok ? 0 : 1;
		}
		finally
		{
			obroLin.NetSock.SSLBaseStop();
		}
	}
}
