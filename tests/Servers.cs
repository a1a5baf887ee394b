/*
 * Starts a TLS-capable FTP server and a SOCKS5 proxy with a login on loopback ports for the test
 * run, then stops them afterwards. The constructor first builds a per-run temp folder holding a
 * self-signed certificate and a virtual-user password database, and only returns once both ports
 * accept connections. xUnit creates one instance through the "servers" collection and passes it to
 * each test class marked with that collection. The constructor also sets static state in ftp.Ftp
 * and NetSock, and test parallelization is turned off for the whole assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The Debian servers the tests talk to, started on 127.0.0.1 for the whole run and stopped
/// after it: pure-ftpd with TLS and a virtual user, and microsocks with a login.
/// </summary>
public sealed class Servers : IDisposable
{
	public const string User = "test", Pass = "secret", SocksUser = "proxy", SocksPass = "proxypass";
	/// <summary>
	/// The GUID in "N" form gives each run its own folder, and Dispose deletes the whole tree.
	/// </summary>
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "obrolin-" + Guid.NewGuid().ToString("N"));
	public readonly string Home, Cert;
	/// <summary>
	/// Field initializers run before the constructor body, so both ports are chosen before either
	/// server starts.
	/// </summary>
	public readonly int FtpPort = FreePort(), SocksPort = FreePort();
	private readonly Process ftpd, socks;

	public Servers()
	{
		Home = Path.Combine(Dir, "home");
		Directory.CreateDirectory(Home);
		// The virtual user is mapped to the nobody account below, so its home must be writable by
		// that account.
		Run("chmod", "777 " + Home);
		// The key is unencrypted (-nodes) so the server can load it without a passphrase, and the
		// certificate lasts two days, which covers a test run.
		Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=localhost -keyout " + Dir + "/key.pem -out " + Dir + "/crt.pem");
		Cert = Dir + "/crt.pem";
		// The server's -2 option gets the key and certificate in one file, while Cert keeps
		// pointing at the certificate alone for the fingerprint test.
		File.WriteAllText(Dir + "/cert.pem", File.ReadAllText(Dir + "/key.pem") + File.ReadAllText(Cert));
		// useradd asks for the password and then for its confirmation on stdin, so Pass is sent
		// twice, each followed by a newline.
		Run("pure-pw", "useradd " + User + " -u nobody -d " + Home + " -f " + Dir + "/passwd", Pass + "\n" + Pass + "\n");
		// Compiles the text passwd file into the puredb file that the server's -l puredb option
		// reads.
		Run("pure-pw", "mkdb " + Dir + "/pdb -f " + Dir + "/passwd");
		// Only the first passive port is checked to be free; for example, low 40000 gives the
		// range "-p 40000:40050".
		int low = FreePort();
		ftpd = Start("/usr/sbin/pure-ftpd", "-S 127.0.0.1," + FtpPort + " -p " + low + ":" + (low + 50) + " -Y 1 -E -2 " + Dir + "/cert.pem -l puredb:" + Dir + "/pdb");
		socks = Start("microsocks", "-i 127.0.0.1 -p " + SocksPort + " -u " + SocksUser + " -P " + SocksPass);
		// Waiting on both ports keeps the first test from racing the servers' startup.
		WaitForPort(FtpPort);
		WaitForPort(SocksPort);
		// ExcludeDir(true) holds the default exclude patterns that
		// XmlFileTests.ExcludeDir_defaults lists.
		ftp.Ftp.excludelist = new BaseList.ExcludeDir(true);
		// SslTests.SSLBaseInit_once_and_again_after_SSLBaseStop stops and re-initialises this
		// shared state, and it leaves it initialised when it ends.
		obroLin.NetSock.SSLBaseInit();
	}

	public void Dispose()
	{
		foreach (Process p in new[] { ftpd, socks })
		{
			// Kill or WaitForExit can throw, for example when a server has already exited;
			// swallowing the error lets the other process and the folder still be cleaned up.
			try { p.Kill(); p.WaitForExit(5000); } catch (Exception) { }
		}
		try { Directory.Delete(Dir, true); } catch (Exception) { }
	}

	/// <summary>A site entry for the test user on the local pure-ftpd.</summary>
	public BaseList.FtpEntry Site(bool ssl)
	{
		// The entry points at the loopback server with one bouncer, and the same ssl flag drives
		// both the control channel and directory listings.
		BaseList.FtpEntry entry = new BaseList.FtpEntry();
		entry.name = "local";
		entry.username = User;
		entry.userpass = Pass;
		entry.controlssl = ssl;
		entry.dirlistssl = ssl;
		entry.logintimeout = 10;
		entry.AddBnc("127.0.0.1", FtpPort);
		return entry;
	}

	public static int FreePort()
	{
		// Port 0 makes the OS pick an unused port, which is read back and then released, so it is
		// only known to be free at the moment of the call.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public static Process Start(string file, string args)
	{
		ProcessStartInfo psi = new ProcessStartInfo(file, args);
		psi.UseShellExecute = false;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		Process p = Process.Start(psi);
		// Both streams are read asynchronously with no handler attached, so the server's output is
		// drained and dropped.
		p.BeginOutputReadLine();
		p.BeginErrorReadLine();
		return p;
	}

	/// <summary>Runs a command to its end and returns what it printed; throws when it fails.</summary>
	public static string Run(string file, string args, string input = null)
	{
		ProcessStartInfo psi = new ProcessStartInfo(file, args);
		psi.UseShellExecute = false;
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		using (Process p = Process.Start(psi))
		{
			if (input != null) p.StandardInput.Write(input);
			// Stdin is always closed, so a command that waits for input sees end-of-file instead
			// of hanging.
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			string err = p.StandardError.ReadToEnd();
			// A command that runs past 60 seconds or exits non-zero throws, with its stderr in the
			// message.
			if (!p.WaitForExit(60000) || p.ExitCode != 0)
				throw new Exception(file + " " + args + " failed: " + err);
			return output;
		}
	}

	public static void WaitForPort(int port)
	{
		// Connection attempts repeat every 50 ms until one succeeds, and a TimeoutException is
		// thrown once 20 seconds have passed.
		DateTime end = DateTime.Now.AddSeconds(20);
		while (true)
		{
			try
			{
				using (TcpClient c = new TcpClient())
				{
					c.Connect(IPAddress.Loopback, port);
					return;
				}
			}
			catch (SocketException)
			{
				if (DateTime.Now > end) throw new TimeoutException("nothing listens on port " + port);
				Thread.Sleep(50);
			}
		}
	}
}

/// <summary>
/// Test classes marked [Collection("servers")] share one Servers instance, which is created before
/// their first test and disposed after their last.
/// </summary>
[CollectionDefinition("servers")]
public class ServersCollection : ICollectionFixture<Servers>
{
}
