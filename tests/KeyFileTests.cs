/*
 * Tests the key file, its crypto helpers and the time check behind key expiry. The Chrony fixture
 * starts chronyd on loopback port 123 once for the class and waits until it answers, so checks
 * that ask a time server get a reply. Each test works in a fresh temporary directory of its own.
 * One test acts as a UDP time server itself, to send exact reply bytes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using keyfile;
using Xunit;

/// <summary>chrony on 127.0.0.1:123, the port TimeServer.GetTime asks, for the tests of one class.</summary>
public sealed class Chrony : IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "obrolin-ntp-" + Guid.NewGuid().ToString("N"));
	private readonly Process chronyd;

	public Chrony()
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(dir + "/chrony.conf", "port 123\nbindaddress 127.0.0.1\nallow 127.0.0.1\nlocal stratum 8\ncmdport 0\n"
			+ "pidfile " + dir + "/chronyd.pid\ndriftfile " + dir + "/drift\n");
		chronyd = Servers.Start("/usr/sbin/chronyd", "-x -d -f " + dir + "/chrony.conf");
		DateTime now = new DateTime(), end = DateTime.Now.AddSeconds(20);
		// Polls until the first answer, or gives up after 20 seconds.
		while (!new TimeServer().GetUdpTime("127.0.0.1", 123, ref now))
		{
			if (DateTime.Now > end) throw new TimeoutException("chronyd does not answer");
		}
	}

	public void Dispose()
	{
		// Cleanup is best effort, so that a failure here cannot hide a test result.
		try { chronyd.Kill(); chronyd.WaitForExit(5000); } catch (Exception) { }
		try { Directory.Delete(dir, true); } catch (Exception) { }
	}
}

public class KeyFileTests : IClassFixture<Chrony>, IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "obrolin-key-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The parameter is not used, but asking for it makes xUnit start chronyd before the first test
	/// of the class.
	/// </summary>
	public KeyFileTests(Chrony chrony)
	{
		Directory.CreateDirectory(dir);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	private static KeyFile.KeyEntry Entry(DateTime end)
	{
		KeyFile.KeyEntry key = new KeyFile.KeyEntry();
		key.appname = "app";
		key.username = "somebody";
		// With an empty server list and forcentp off, expiry depends on enddate alone.
		key.timeserverlist = "";
		key.forcentp = false;
		key.noexpire = false;
		key.enddate = end;
		return key;
	}

	[Fact]
	public void Key_file_written_encrypted_and_read_back()
	{
		string file = Path.Combine(dir, "key.xml");
		DateTime end = new DateTime(2030, 5, 6, 7, 8, 9);
		KeyFile.KeyEntry key = Entry(end);
		Assert.True(KeyFile.WriteKeyFile(typeof(KeyFile.KeyEntry), key, file));
		// The username does not appear as plain text in the written file.
		Assert.DoesNotContain("somebody", File.ReadAllText(file));

		KeyFile.KeyEntry back = null;
		Assert.True(KeyFile.ReadKeyFile(typeof(KeyFile.KeyEntry), ref back, file));
		Assert.Equal("app somebody", back.appname + " " + back.username);
		Assert.Equal(end, back.enddate);
		Assert.False(back.decrypt_error);
		string hash1 = "", hash2 = "";
		Assert.True(key.GetHash(ref hash1));
		Assert.True(back.GetHash(ref hash2));
		Assert.Equal(hash1, hash2);
		// Changing the username changes the hash, so the hash covers that field.
		back.username = "other";
		Assert.True(back.GetHash(ref hash2));
		Assert.NotEqual(hash1, hash2);

		Assert.False(KeyFile.ReadKeyFile(typeof(KeyFile.KeyEntry), ref back, Path.Combine(dir, "missing.xml")));
	}

	[Fact]
	public void A_damaged_field_sets_decrypt_error_and_no_hash()
	{
		KeyFile.KeyEntry key = Entry(DateTime.Now);
		// A stored form that is not Base64 makes the getter return an empty string and set
		// decrypt_error. GetHash then returns false and leaves its ref argument as it was.
		key._username = "not base64!";
		Assert.Equal("", key.username);
		Assert.True(key.decrypt_error);
		string hash = "unchanged";
		Assert.False(key.GetHash(ref hash));
		Assert.Equal("unchanged", hash);
	}

	[Fact]
	public void Dsa_keys_sign_and_verify()
	{
		DSAParameters pub = new DSAParameters(), priv = new DSAParameters();
		string pubfile = Path.Combine(dir, "pub.xml"), privfile = Path.Combine(dir, "priv.xml");
		Assert.True(KeyFile.GenDsa(ref pub, ref priv, pubfile, privfile));

		DSAParameters pubRead = new DSAParameters(), privRead = new DSAParameters(), pubStream = new DSAParameters(), privStream = new DSAParameters();
		Assert.True(KeyFile.ReadPubKey(ref pubRead, pubfile));
		Assert.True(KeyFile.ReadPrivKey(ref privRead, privfile));
		// The stream overloads must read the same keys as the path overloads.
		Assert.True(KeyFile.ReadPubKey(ref pubStream, File.OpenRead(pubfile)));
		Assert.True(KeyFile.ReadPrivKey(ref privStream, File.OpenRead(privfile)));
		Assert.False(KeyFile.ReadPubKey(ref pubRead, Path.Combine(dir, "missing.xml")));
		Assert.Equal(pub.Y, pubStream.Y);
		Assert.Equal(priv.X, privStream.X);

		string hash = "", signature = "";
		Assert.True(KeyFile.SHA1("licence body", ref hash));
		Assert.True(KeyFile.SignHash(hash, ref signature, privRead));
		Assert.True(KeyFile.VerifyHash(hash, signature, pubStream));

		string otherHash = "";
		KeyFile.SHA1("licence body 2", ref otherHash);
		Assert.False(KeyFile.VerifyHash(otherHash, signature, pubRead));
		byte[] sig = Convert.FromBase64String(signature);
		// Flipping a single bit of the signature is enough to fail verification.
		sig[0] ^= 1;
		Assert.False(KeyFile.VerifyHash(hash, Convert.ToBase64String(sig), pubRead));
	}

	[Fact]
	public void Des_round_trip_and_hashes()
	{
		string cipher = "", plain = "";
		Assert.True(KeyFile.DesEncrypt("some text", ref cipher));
		Assert.NotEqual("some text", cipher);
		Assert.True(KeyFile.DesDecrypt(cipher, ref plain));
		Assert.Equal("some text", plain);
		// Input that is not Base64 makes decryption fail rather than throw.
		Assert.False(KeyFile.DesDecrypt("@@@", ref plain));

		string hash = "";
		Assert.True(KeyFile.getMD5("abc", ref hash));
		// The expected values are Base64 digests: 24 characters for the 16-byte MD5, and 28 for
		// the 20-byte SHA-1 below.
		Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", hash);
		Assert.True(KeyFile.SHA1("abc", ref hash));
		Assert.Equal("+TCiB5xF3ZdggyXXOiQzXO+hhG4=", hash);
	}

	[Fact]
	public void Expired_by_end_date_noexpire_and_forced_ntp()
	{
		Assert.True(Entry(DateTime.Now.AddDays(-1)).expired);
		Assert.False(Entry(DateTime.Now.AddDays(1)).expired);
		KeyFile.KeyEntry forever = Entry(DateTime.Now.AddDays(-1));
		forever.noexpire = true;
		Assert.False(forever.expired);

		KeyFile.KeyEntry forced = Entry(DateTime.Now.AddDays(1));
		forced.forcentp = true;
		// With forcentp set and no server listed, the key counts as expired even before its end
		// date. Naming the local chronyd lets the check pass.
		Assert.True(forced.expired);
		forced.timeserverlist = "127.0.0.1";
		Assert.False(forced.expired);
	}

	[Fact]
	public void Time_from_chrony_matches_the_clock()
	{
		DateTime now = new DateTime();
		TimeServer ts = new TimeServer();
		ts.serverList = "127.0.0.1";
		Assert.True(ts.GetTime(ref now));
		// GetTime returns UTC, so it is compared with UtcNow.
		Assert.InRange((now - DateTime.UtcNow).TotalSeconds, -5, 5);
	}

	[Fact]
	public void Seconds_are_read_in_full_and_a_short_reply_fails()
	{
		using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
		{
			int port = ((IPEndPoint)server.Client.LocalEndPoint).Port;
			Thread peer = new Thread(() =>
			{
				// A SocketException ends the peer quietly if the socket is closed while it waits.
				try
				{
					IPEndPoint client = null;
					server.Receive(ref client);
					byte[] reply = new byte[48];
					// Bytes 32 to 35 of the 48-byte reply form one big-endian count of seconds
					// since 1900. Here 0xE0, 0, 0, 0xFF gives 0xE00000FF, and every byte must be
					// read for the date to match.
					reply[32] = 0xE0;
					reply[35] = 0xFF;
					server.Send(reply, reply.Length, client);
					server.Receive(ref client);
					// A 12-byte reply, shorter than 48 bytes, must make GetUdpTime fail.
					server.Send(new byte[12], 12, client);
				}
				catch (SocketException) { }
			});
			peer.IsBackground = true;
			peer.Start();
			DateTime dt = new DateTime();
			Assert.True(new TimeServer().GetUdpTime("127.0.0.1", port, ref dt));
			Assert.Equal(new DateTime(1900, 1, 1).AddSeconds(0xE00000FFu), dt);
			Assert.False(new TimeServer().GetUdpTime("127.0.0.1", port, ref dt));
			Assert.True(peer.Join(5000));
		}
	}
}
