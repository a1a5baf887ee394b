/*
 * Exercises TLS and key-exchange code against the running FTP server and the OpenSSL wrapper. The
 * tests cover starting and stopping the library, an FTP login with AUTH TLS plus a directory
 * listing, the cipher and certificate fingerprint of a raw TLS socket, context and DH parameter
 * calls, and the DH1080 exchange. The Servers fixture comes through the constructor, and its setup
 * has already called SSLBaseInit.
 */
using System;
using System.IO;
using System.Reflection;
using obroLin;
using openSSL;
using Xunit;

[Collection("servers")]
public class SslTests
{
	private readonly Servers servers;

	public SslTests(Servers servers)
	{
		this.servers = servers;
	}

	[Fact]
	public void SSLBaseInit_once_and_again_after_SSLBaseStop()
	{
		// Stopping first gives the test a known state; Init then returns true only when it
		// actually initialises, returns false when called again, and ends with the library
		// initialised for the other tests.
		NetSock.SSLBaseStop();
		Assert.True(NetSock.SSLBaseInit());
		Assert.False(NetSock.SSLBaseInit());
		NetSock.SSLBaseStop();
		Assert.True(NetSock.SSLBaseInit());
	}

	[Fact]
	public void Login_with_AUTH_TLS_and_DirList_with_PROT_P()
	{
		// A five-byte file lets the test look for its size, " 5 ", in the listing line that ends
		// with the file name.
		File.WriteAllText(Path.Combine(servers.Home, "tls.nfo"), "12345");
		ftp.Ftp f = new ftp.Ftp();
		Assert.True(f.Login(servers.Site(true), -1));
		Assert.Equal(200, f.lastcode);
		string[] list = null;
		bool ok = false;
		Assert.True(f.DirList(ref list, ref ok));
		Assert.True(ok);
		// DirList reports success twice, once through its return value and once through ok; both
		// must be true.
		Assert.Contains(list, l => l.EndsWith(" tls.nfo") && l.Contains(" 5 "));
		f.Logoff();
	}

	[Fact]
	public void Cipher_and_fingerprint_of_a_TLS_connection()
	{
		ClientSock cs = new ClientSock();
		string reply = "";
		Assert.True(cs.Connect("127.0.0.1", servers.FtpPort));
		// The greeting can arrive in several pieces, so they are appended until the text holds
		// "220 ".
		while (!reply.Contains("220 ")) { string part = ""; Assert.True(cs.CanRead(5) && cs.Read(ref part)); reply += part; }
		Assert.True(cs.Write("AUTH TLS\r\n"));
		// Read puts the new text into reply and does not append, so the check sees only the AUTH
		// TLS answer.
		Assert.True(cs.CanRead(5) && cs.Read(ref reply));
		Assert.StartsWith("234", reply);
		Assert.True(cs.SslConnect());
		// The native SSL handle is only held in the private "ssl" field, so renaming that field
		// breaks this test.
		IntPtr ssl = (IntPtr)typeof(ClientSock).GetField("ssl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cs);

		// Accepts names such as TLS_AES_256_GCM_SHA384: uppercase letters, digits, underscores and
		// hyphens only.
		Assert.Matches("^[A-Z0-9_-]+$", OpenSSL.SSL_cipher(ssl));
		// openssl prints "SHA1 Fingerprint=AB:CD:...", so the text after '=' is the
		// colon-separated hex that SSL_fingerprint must match.
		string x509 = Servers.Run("openssl", "x509 -noout -fingerprint -sha1 -in " + servers.Cert);
		Assert.Equal(x509.Substring(x509.IndexOf('=') + 1).Trim(), OpenSSL.SSL_fingerprint(ssl));
		cs.Close();
	}

	[Fact]
	public void Version_error_text_and_tmp_dh()
	{
		Assert.StartsWith("OpenSSL 3", OpenSSL.SSL_version());
		IntPtr ctx = OpenSSL.SSL_CTX_new(OpenSSL.Methods.SSLv23_server_method());
		// A missing chain file makes the call return 0 and leaves an error whose text starts with
		// "error:".
		Assert.Equal(0, OpenSSL.SSL_CTX_use_certificate_chain_file(ctx, "/nonexistent/cert.pem"));
		Assert.StartsWith("error:", OpenSSL.GetError());

		string dh = Path.Combine(servers.Dir, "dh.pem");
		// The parameters come from the named ffdhe2048 group, so no slow prime search is needed.
		Servers.Run("openssl", "genpkey -genparam -algorithm DH -pkeyopt dh_param:ffdhe2048 -out " + dh);
		IntPtr bio = OpenSSL.BIO_new_file(dh, "r");
		Assert.Equal(1, OpenSSL.SSL_CTX_set_tmp_dh(ctx, OpenSSL.PEM_read_bio_DHparams(bio, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero)));
		OpenSSL.BIO_free(bio);
		OpenSSL.SSL_CTX_free(ctx);
	}

	[Fact]
	public void DH1080_two_pairs_agree_on_one_secret()
	{
		string priv1 = "", pub1 = "", priv2 = "", pub2 = "", secret1 = "", secret2 = "";
		Assert.True(OpenSSL.DH1080_gen(ref priv1, ref pub1));
		Assert.True(OpenSSL.DH1080_gen(ref priv2, ref pub2));
		// 135 key bytes make 180 base64 characters with no padding (135 is divisible by 3), and
		// one trailing "A" brings this to 181.
		Assert.Equal(181, pub1.Length);
		Assert.Equal(181, priv2.Length);
		Assert.True(OpenSSL.DH1080_comp(priv1, pub2, ref secret1));
		Assert.True(OpenSSL.DH1080_comp(priv2, pub1, ref secret2));
		// Both sides must derive the same 43-character value from their own private key and the
		// other side's public key.
		Assert.Equal(43, secret1.Length);
		Assert.Equal(secret1, secret2);
		Assert.NotEqual(pub1, pub2);
	}

	[Fact]
	public void DH1080_refuses_a_public_key_outside_2_to_p_minus_2()
	{
		// The sentinel value shows that a refused key leaves the output unwritten.
		string priv = "", pub = "", secret = "unchanged";
		Assert.True(OpenSSL.DH1080_gen(ref priv, ref pub));
		// 1 and p - 1, as 135 big-endian bytes in the DH1080 base64 form.
		byte[] one = new byte[135];
		// Setting only the last byte encodes the value 1 in big-endian order.
		one[134] = 1;
		Assert.False(OpenSSL.DH1080_comp(priv, Convert.ToBase64String(one) + "A", ref secret));
		byte[] pminus1 = new xmlfile.XmlFile().hex2byte("FBE1022E23D213E8ACFA9AE8B9DFADA3EA6B7AC7A7B7E95AB5EB2DF858921FEADE95E6AC7BE7DE6ADBAB8A783E7AF7A7FA6A2B7BEB1E72EAE2B72F9FA2BFB2A2EFBEFAC868BADB3E828FA8BADFADA3E4CC1BE7E8AFE85E9698A783EB68FA07A77AB6AD7BEB618ACF9CA2897EB28A6189EFA07AB99A8A7FA9AE299EFA7BA66DEAFEFBEFBF0B7D8A");
		Assert.False(OpenSSL.DH1080_comp(priv, Convert.ToBase64String(pminus1) + "A", ref secret));
		Assert.Equal("unchanged", secret);
	}
}
