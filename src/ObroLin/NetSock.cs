/*
 * Abstract base for network connections that keeps process-wide settings and OpenSSL contexts in
 * static fields and per-connection settings in instance fields. Diagnostic text goes out through
 * three static events shared by every subclass and the static helpers, and the static constructor
 * subscribes an empty handler to each so raising never meets a null delegate. SSLBaseInit creates
 * the server and client contexts once and SSLBaseStop frees them, so the two are called as a pair
 * around any use of serverctx or clientctx. Each instance guards its quit flag with sqLock and
 * exposes the read through the sq delegate.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using openSSL;

namespace obroLin
{
	public abstract class NetSock
	{
	    #region Events
	    
	    /// <summary>
	    /// Private backing delegate; outside code can only subscribe through OnException, and
	    /// subclasses raise it through the protected Exception method.
	    /// </summary>
	    private static event ExceptionEventHandler exceptionHandler;
	    public static event ExceptionEventHandler OnException
	    {
	    	add
	    	{
	    		exceptionHandler += value;
	    	}
	    	remove
	    	{
	    		exceptionHandler -= value;
	    	}
	    }
		
	    private static event WarningEventHandler warningHandler;
	    public static event WarningEventHandler OnWarning
	    {
	    	add
	    	{
	    		warningHandler += value;
	    	}
	    	remove
	    	{
	    		warningHandler -= value;
	    	}
	    }
    	
	    private static event InfoEventHandler infoHandler;
	    public static event InfoEventHandler OnInfo
	    {
	    	add
	    	{
	    		infoHandler += value;
	    	}
	    	remove
	    	{
	    		infoHandler -= value;
	    	}
	    }
    	
	    protected static void NoEventHandler(object sender, EventArgs e) {}
	    /// <summary>
	    /// Each raises with a null sender and the message wrapped in DebugEventArgs, calling the
	    /// delegate directly, which relies on the empty handler added by the static constructor.
	    /// </summary>
	    protected static void Exception(string msg) { exceptionHandler(null, new DebugEventArgs(msg)); }
	    protected static void Warning(string msg) { warningHandler(null, new DebugEventArgs(msg)); }
	    protected static void Info(string msg) { infoHandler(null, new DebugEventArgs(msg)); }
		
	    #endregion

		static NetSock()
		{
			exceptionHandler += new ExceptionEventHandler(NoEventHandler);
			warningHandler += new WarningEventHandler(NoEventHandler);
			infoHandler += new InfoEventHandler(NoEventHandler);
		}

		/// <summary>
		/// Turns on TCP keep-alive, passes the fixed settings block to IOControl, and sets a zero
		/// linger so closing resets the connection instead of waiting for unsent data. A failure is
		/// reported through OnException, and the steps already done stay applied.
		/// </summary>
		public static void KeepAlive(ref Socket sock)
		{
			try
			{
				sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, 1);
				byte[] keepAliveVals = new byte[] { 1, 0, 0, 0, 48, 117, 0, 0, 1, 0, 0, 0 };
				byte[] bytesReturned = new byte[10];
				sock.IOControl(IOControlCode.KeepAliveValues, keepAliveVals, bytesReturned);
				sock.LingerState = new LingerOption(true, 0);
			}
			catch (Exception e)
			{
				Exception("NetSock KeepAlive: "  + e.Message);
			}
		}

		/// <summary>
		/// Shuts down both directions and closes the socket, then nulls the caller's variable
		/// through ref so a second call does nothing. A failed Shutdown is reported but the close
		/// still happens; a null socket or one with a zero handle is left as is.
		/// </summary>
		public static void Close(ref Socket sock)
		{
			try
			{
				if (sock != null)
				{
					if (sock.Handle != IntPtr.Zero) 
					{
						try
						{
							sock.Shutdown(SocketShutdown.Both);
						} 
						catch (Exception e) 
						{
							Exception("NetTools Close shutdown: "  + e.Message);
						}

						sock.Close();
						sock = null;
						GC.Collect();
					}
				}
			}
			catch (Exception e)
			{
				Exception("NetSock Close: "  + e.Message);
			}
		}

        public NetSock()
		{
			// Binds sq to _sq, so whoever holds sq reads this instance's quit flag.
			sq = new netTools.NetTools.ShouldQuit(_sq);
		}

        protected string _cipherlist = "";

        protected object sqLock = new object();
        protected string _connectip = "";
        protected string _listenip = "";
        protected string _socks5ip = "";
        protected string _socks5user = "";
        protected string _socks5pass = "";

        protected netTools.NetTools.ShouldQuit sq;

        protected static IntPtr serverctx = IntPtr.Zero;
        protected static IntPtr clientctx = IntPtr.Zero;

        /// <summary>
        /// These static values are shared by every instance; a change through the static properties
        /// affects all connections that read them afterwards.
        /// </summary>
        protected static int _buffersize = 4096;
        protected static int _connecttimeout = 15;
        protected static int _readwritetimeout = 10;
        protected static int _identtimeout = 3;
        protected static int _retrycount = 15;

        protected bool _shouldquit = false;
        protected int _socks5port;
        protected bool _usesocks5;

        /// <summary>
        /// Reads the quit flag under sqLock; if anything throws, the error is reported and true is
        /// returned, so a caller stops rather than carrying on.
        /// </summary>
        protected bool _sq() 
        {
            try 
            {
                Monitor.Enter(sqLock);
                bool q = _shouldquit;
                Monitor.Exit(sqLock);
                return q;
            } 
            catch (Exception e) 
            {
                Exception("_sq: " + e.Message);
                return true;
            }
        }

        public class DebugEventArgs : EventArgs 
        {
        	public string message { get { return _msg; } }

        	private string _msg = "";
        	
			internal DebugEventArgs(string msg)
			{
				_msg = msg;
			}
		}
		
		public delegate void ExceptionEventHandler(object sender, DebugEventArgs e);
        public delegate void WarningEventHandler(object sender, DebugEventArgs e);
        public delegate void InfoEventHandler(object sender, DebugEventArgs e);

        /// <summary>
        /// Both accessors take sqLock, so a quit request set on one thread is seen by a read on
        /// another.
        /// </summary>
        public bool shouldquit 
		{
            get 
			{
                Monitor.Enter(sqLock);
                bool q = _shouldquit;
                Monitor.Exit(sqLock);
                return q;
            }
            set 
			{
				
                Monitor.Enter(sqLock);
                _shouldquit = value;
                Monitor.Exit(sqLock);
            }
        }

		public string connectip
		{
			get
			{
				return this._connectip;
			}
			set
			{
				this._connectip = value;
			}
		}

		public string listenip
		{
			get
			{
				return this._listenip;
			}
			set
			{
				this._listenip = value;
			}
		}

		public string socks5ip
		{
			get
			{
				return this._socks5ip;
			}
			set
			{
				this._socks5ip = value;
			}
		}

		public int socks5port
		{
			get
			{
				return this._socks5port;
			}
			set
			{
				this._socks5port = value;
			}
		}

		public string socks5user
		{
			get
			{
				return this._socks5user;
			}
			set
			{
				this._socks5user = value;
			}
		}

		public string socks5pass
		{
			get
			{
				return this._socks5pass;
			}
			set
			{
				this._socks5pass = value;
			}
		}

		public bool usesocks5
		{
			get
			{
				return _usesocks5;
			}
			set
			{
				_usesocks5 = value;
			}
		}

		public string cipherlist
		{
			get
			{
				return this._cipherlist;
			}
			set
			{
				this._cipherlist = value;
			}
		}

		public static int identtimeout 
		{
			get
			{
				return _identtimeout;
			}
			set
			{
				_identtimeout = value;
			}
		}
		
		public static int buffersize 
		{
			get
			{
				return _buffersize;
			}
			set
			{
				_buffersize = value;
			}
		}

		public static int connecttimeout 
		{
			get
			{
				return _connecttimeout;
			}
			set
			{
				_connecttimeout = value;
			}
		}

		public static int readwritetimeout 
		{
			get
			{
				return _readwritetimeout;
			}
			set
			{
				_readwritetimeout = value;
			}
		}

		public static int retrycount 
		{
			get
			{
				return _retrycount;
			}
			set
			{
				_retrycount = value;
			}
		}

		public static bool SSLBaseInit()
		{
			try
			{
				// Runs only when both contexts are unset; a second call without SSLBaseStop
				// returns false and changes nothing. Both contexts get identical verify paths,
				// options, retry mode and disabled session cache.
				if ((serverctx == IntPtr.Zero) & (clientctx == IntPtr.Zero))
				{
					OpenSSL.SSL_library_init();
					OpenSSL.SSL_load_error_strings();

					serverctx = OpenSSL.SSL_CTX_new(OpenSSL.Methods.SSLv23_server_method());
					if (serverctx == IntPtr.Zero) return false;

					clientctx = OpenSSL.SSL_CTX_new(OpenSSL.Methods.SSLv23_client_method());
					// Frees the server context again so both are unset and a later call can retry
					// from the start.
					if (clientctx == IntPtr.Zero) 
					{
						OpenSSL.SSL_CTX_free(serverctx);
						serverctx = IntPtr.Zero;
						return false;
					}

					OpenSSL.SSL_CTX_set_default_verify_paths(serverctx);
					OpenSSL.SSL_CTX_set_options(serverctx, OpenSSL.SslOptions.SSL_OP_ALL);
					OpenSSL.SSL_CTX_set_mode(serverctx, OpenSSL.SslMode.SSL_MODE_AUTO_RETRY);
					OpenSSL.SSL_CTX_set_session_cache_mode(serverctx, OpenSSL.SslCacheCache.SSL_SESS_CACHE_OFF);

					OpenSSL.SSL_CTX_set_default_verify_paths(clientctx);
					OpenSSL.SSL_CTX_set_options(clientctx, OpenSSL.SslOptions.SSL_OP_ALL);
					OpenSSL.SSL_CTX_set_mode(clientctx, OpenSSL.SslMode.SSL_MODE_AUTO_RETRY);
					OpenSSL.SSL_CTX_set_session_cache_mode(clientctx, OpenSSL.SslCacheCache.SSL_SESS_CACHE_OFF);

					OpenSSL.Set_ctx_verify(serverctx);
					OpenSSL.Set_ctx_verify(clientctx);
					
					OpenSSL.thread_setup();
					return true;
				}
				return false;
			}
			catch (Exception e) 
			{
				Exception("ObroLin SSLBaseInit: " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// Frees each context that is set and resets it to zero, which lets SSLBaseInit run again;
		/// an exception is reported through OnException.
		/// </summary>
		public static void SSLBaseStop()
		{
			try
			{
				OpenSSL.thread_cleanup();
				
				if (serverctx != IntPtr.Zero) 
				{
					OpenSSL.SSL_CTX_free(serverctx);
					serverctx = IntPtr.Zero;
				}
				if (clientctx != IntPtr.Zero)
				{
					OpenSSL.SSL_CTX_free(clientctx);
					clientctx = IntPtr.Zero;
				}
			}	
			catch (Exception e) 
			{
				Exception("ObroLin SSLBaseStop: " + e.Message);
			}
		}
	}
}
