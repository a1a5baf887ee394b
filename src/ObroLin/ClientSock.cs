using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using openSSL;

namespace obroLin
{
	/// <summary>
	/// Client connection: plain TCP, optionally through a SOCKS5 proxy (RFC 1928, with the
	/// username/password login of RFC 1929 when socks5user is set), and TLS once SslConnect has
	/// run. Failures are reported through the static events of NetSock and return false.
	/// </summary>
	public class ClientSock : NetSock
	{
		private Socket sock = null;
		private IntPtr ssl = IntPtr.Zero;

		/// <summary>
		/// The quit flag: once set, Connect and CanRead stop waiting.
		/// </summary>
		public bool abort
		{
			get
			{
				return shouldquit;
			}
			set
			{
				shouldquit = value;
			}
		}

		public bool Connect(string ip, int port)
		{
			try
			{
				Close();
				sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				if (connectip != "")
				{
					sock.Bind(new IPEndPoint(IPAddress.Parse(connectip), 0));
				}

				IAsyncResult ar;
				if (usesocks5)
					ar = sock.BeginConnect(socks5ip, socks5port, null, null);
				else
					ar = sock.BeginConnect(ip, port, null, null);

				DateTime end = DateTime.Now.AddSeconds(connecttimeout);
				while (!ar.AsyncWaitHandle.WaitOne(100))
				{
					if (sq() || DateTime.Now > end)
					{
						Warning("ClientSock Connect: timeout or abort");
						Close();
						return false;
					}
				}
				sock.EndConnect(ar);
				sock.ReceiveTimeout = readwritetimeout * 1000;
				sock.SendTimeout = readwritetimeout * 1000;

				if (usesocks5 && !Socks5Connect(ip, port))
				{
					Close();
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				Exception("ClientSock Connect: " + e.Message);
				Close();
				return false;
			}
		}

		/// <summary>
		/// SOCKS5 greeting, login and CONNECT on the connected proxy socket.
		/// </summary>
		private bool Socks5Connect(string ip, int port)
		{
			byte[] reply = new byte[262];
			bool login = socks5user != "";

			SendAll(new byte[] { 5, 1, (byte)(login ? 2 : 0) });
			if (!Receive(reply, 2) || reply[0] != 5 || reply[1] != (login ? 2 : 0))
			{
				Warning("ClientSock Socks5: no acceptable auth method");
				return false;
			}

			if (login)
			{
				byte[] user = Encoding.UTF8.GetBytes(socks5user);
				byte[] pass = Encoding.UTF8.GetBytes(socks5pass);
				byte[] auth = new byte[3 + user.Length + pass.Length];
				auth[0] = 1;
				auth[1] = (byte)user.Length;
				user.CopyTo(auth, 2);
				auth[2 + user.Length] = (byte)pass.Length;
				pass.CopyTo(auth, 3 + user.Length);
				SendAll(auth);
				if (!Receive(reply, 2) || reply[1] != 0)
				{
					Warning("ClientSock Socks5: login refused");
					return false;
				}
			}

			IPAddress addr;
			byte[] host;
			byte[] req;
			if (IPAddress.TryParse(ip, out addr) && addr.AddressFamily == AddressFamily.InterNetwork)
			{
				host = addr.GetAddressBytes();
				req = new byte[6 + host.Length];
				req[3] = 1;
				host.CopyTo(req, 4);
			}
			else
			{
				host = Encoding.ASCII.GetBytes(ip);
				req = new byte[7 + host.Length];
				req[3] = 3;
				req[4] = (byte)host.Length;
				host.CopyTo(req, 5);
			}
			req[0] = 5;
			req[1] = 1;
			req[req.Length - 2] = (byte)(port >> 8);
			req[req.Length - 1] = (byte)(port & 0xFF);
			SendAll(req);

			if (!Receive(reply, 5) || reply[0] != 5 || reply[1] != 0)
			{
				Warning("ClientSock Socks5: connect refused, code " + reply[1].ToString());
				return false;
			}
			// The bound address follows: its first byte is read already.
			int rest = (reply[3] == 1 ? 4 : reply[3] == 4 ? 16 : reply[4] + 1) - 1 + 2;
			return Receive(reply, rest);
		}

		private void SendAll(byte[] data)
		{
			int sent = 0;
			while (sent < data.Length)
			{
				sent += sock.Send(data, sent, data.Length - sent, SocketFlags.None);
			}
		}

		private bool Receive(byte[] buffer, int count)
		{
			int got = 0;
			while (got < count)
			{
				int n = sock.Receive(buffer, got, count - got, SocketFlags.None);
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}

		/// <summary>
		/// Waits until data can be read; timeout in seconds, 0 means readwritetimeout.
		/// </summary>
		public bool CanRead(int timeout)
		{
			try
			{
				if (timeout == 0) timeout = readwritetimeout;
				if (ssl != IntPtr.Zero && OpenSSL.SSL_pending(ssl) > 0) return true;

				DateTime end = DateTime.Now.AddSeconds(timeout);
				while (!sq())
				{
					if (sock.Poll(100000, SelectMode.SelectRead)) return true;
					if (DateTime.Now > end)
					{
						Warning("ClientSock CanRead: timeout");
						return false;
					}
				}
				return false;
			}
			catch (Exception e)
			{
				Exception("ClientSock CanRead: " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// One receive of up to buffersize bytes; false on error and when the peer has closed.
		/// </summary>
		public bool Read(ref string data)
		{
			try
			{
				byte[] buffer = new byte[buffersize];
				int n;
				if (ssl != IntPtr.Zero)
					n = OpenSSL.SSL_read(ssl, buffer, buffer.Length);
				else
					n = sock.Receive(buffer);

				if (n <= 0) return false;
				data = Encoding.Default.GetString(buffer, 0, n);
				return true;
			}
			catch (Exception e)
			{
				Exception("ClientSock Read: " + e.Message);
				return false;
			}
		}

		public bool Write(string data)
		{
			try
			{
				byte[] buffer = Encoding.Default.GetBytes(data);
				if (ssl != IntPtr.Zero)
					return OpenSSL.SSL_write(ssl, buffer, buffer.Length) == buffer.Length;

				SendAll(buffer);
				return true;
			}
			catch (Exception e)
			{
				Exception("ClientSock Write: " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// TLS client handshake on the connected socket with the shared client context, which
		/// NetSock.SSLBaseInit creates.
		/// </summary>
		public bool SslConnect()
		{
			try
			{
				ssl = OpenSSL.SSL_new(clientctx);
				if (ssl == IntPtr.Zero)
				{
					Warning("ClientSock SslConnect: " + OpenSSL.GetError());
					return false;
				}
				if (cipherlist != "")
				{
					OpenSSL.SSL_set_cipher_list(ssl, cipherlist);
				}
				OpenSSL.SSL_set_fd(ssl, (int)sock.Handle);
				if (OpenSSL.SSL_connect(ssl) != 1)
				{
					Warning("ClientSock SslConnect: " + OpenSSL.GetError());
					OpenSSL.SSL_free(ssl);
					ssl = IntPtr.Zero;
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				Exception("ClientSock SslConnect: " + e.Message);
				return false;
			}
		}

		public void Close()
		{
			try
			{
				if (ssl != IntPtr.Zero)
				{
					OpenSSL.SSL_shutdown(ssl);
					OpenSSL.SSL_free(ssl);
					ssl = IntPtr.Zero;
				}
			}
			catch (Exception e)
			{
				Exception("ClientSock Close: " + e.Message);
			}
			Close(ref sock);
		}
	}
}
