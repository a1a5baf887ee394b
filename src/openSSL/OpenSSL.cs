/*
 * Exposes ssleay32, libeay32 and helper-library exports to managed code. The usual path runs
 * through library initialisation, then SSL_CTX_new from a Methods pointer, tuned through the
 * SSL_CTX_ctrl wrappers. SSL_new and SSL_set_fd follow, then SSL_connect or SSL_accept, SSL_read
 * and SSL_write with SSL_get_error on failure, and finally SSL_shutdown and the free calls. The
 * DH1080 wrappers move key text through fixed 1000-byte buffers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace openSSL
{
	/// <summary>
	/// Static P/Invoke surface over the OpenSSL libraries and a helper library. The string helpers
	/// below copy native ASCII text into managed strings; only memory the caller owns is released.
	/// </summary>
	public static class OpenSSL
	{
		//-------------------------------------------------------------------
		private const string helperdll = "Callback.dll";

		/// <summary>
		/// Helper imports bind by explicit entry-point names; the DLL is loaded on the first call,
		/// so a missing library surfaces only then.
		/// </summary>
		[DllImport ( helperdll, EntryPoint = "dh_callback" )]
		public static extern int dh_callback ( IntPtr ctx, [MarshalAs(UnmanagedType.LPStr)] string filename );

		[DllImport ( helperdll, EntryPoint = "thread_setup" )]
		public static extern void thread_setup ();

		[DllImport ( helperdll, EntryPoint = "thread_cleanup" )]
		public static extern void thread_cleanup ();

		/// <summary>
		/// Returns a native buffer and writes its byte count to length; SSL_fingerprint copies it
		/// out and releases it with CRYPTO_free.
		/// </summary>
		[DllImport ( helperdll, EntryPoint = "fingerprint" )]
		public static extern IntPtr fingerprint ( IntPtr ssl, ref int length );

		[DllImport ( helperdll, EntryPoint = "Set_ssl_verify" )]
		public static extern void Set_ssl_verify ( IntPtr ssl );

		[DllImport ( helperdll, EntryPoint = "Set_ctx_verify" )]
		public static extern void Set_ctx_verify ( IntPtr ctx );

		//-------------------------------------------------------------------
		internal const string ssleay = "ssleay32.dll";
		internal const string libeay = "libeay32.dll";

		[DllImport ( ssleay )]
		public static extern int SSL_CTX_use_certificate_chain_file ( IntPtr ctx, [In][MarshalAs(UnmanagedType.LPStr)] string filename );

		[DllImport ( ssleay )]
		public static extern int SSL_CTX_use_PrivateKey_file ( IntPtr ctx, [In][MarshalAs(UnmanagedType.LPStr)] string filename, int mode );

		[DllImport ( ssleay )]
		public static extern int SSL_CTX_check_private_key ( IntPtr ctx );

		[DllImport ( ssleay )]
		public static extern IntPtr SSL_CTX_new ( IntPtr method );

		[DllImport ( ssleay )]
		public static extern void SSL_CTX_free ( IntPtr ctx );

		[DllImport ( ssleay )]
		public static extern int SSL_CTX_set_default_verify_paths ( IntPtr ctx );

		/// <summary>
		/// The generic control call behind the typed wrappers below: cmd is an SslCtrl value, args
		/// an integer argument and parg a pointer argument.
		/// </summary>
		[DllImport ( ssleay )]
		public static extern int SSL_CTX_ctrl ( IntPtr ctx, int cmd, int args, IntPtr parg );

		/// <summary>
		/// For example, SSL_CTX_set_options(ctx, SslOptions.SSL_OP_NO_SSLv2) becomes
		/// SSL_CTX_ctrl(ctx, 32, 0x01000000, IntPtr.Zero); several options can be OR'ed into one
		/// call.
		/// </summary>
		public static int SSL_CTX_set_options ( IntPtr ctx, SslOptions opt )
		{
			return SSL_CTX_ctrl ( ctx, (int)SslCtrl.SSL_CTRL_OPTIONS, (int)opt, IntPtr.Zero );
		}

		/// <summary>
		/// Bit flags. SSL_OP_ALL is 0x00000FFF: every bit of the low twelve, unnamed ones included,
		/// but none of the flags from 0x00001000 up.
		/// </summary>
		public enum SslOptions
		{
			SSL_OP_MICROSOFT_SESS_ID_BUG                       = 0x00000001,
			SSL_OP_NETSCAPE_CHALLENGE_BUG                      = 0x00000002,
			SSL_OP_NETSCAPE_REUSE_CIPHER_CHANGE_BUG            = 0x00000008,
			SSL_OP_SSLREF2_REUSE_CERT_TYPE_BUG                 = 0x00000010,
			SSL_OP_MICROSOFT_BIG_SSLV3_BUFFER                  = 0x00000020,
			SSL_OP_MSIE_SSLV2_RSA_PADDING                      = 0x00000040,
			SSL_OP_ssleay_080_CLIENT_DH_BUG                    = 0x00000080,
			SSL_OP_TLS_D5_BUG                                  = 0x00000100,
			SSL_OP_TLS_BLOCK_PADDING_BUG                       = 0x00000200,
			SSL_OP_DONT_INSERT_EMPTY_FRAGMENTS                 = 0x00000800,
			SSL_OP_ALL                                         = 0x00000FFF,

			SSL_OP_NO_QUERY_MTU                                = 0x00001000,
			SSL_OP_COOKIE_EXCHANGE                             = 0x00002000,
			SSL_OP_NO_SESSION_RESUMPTION_ON_RENEGOTIATION      = 0x00010000,
			SSL_OP_SINGLE_ECDH_USE                             = 0x00080000,
			SSL_OP_SINGLE_DH_USE                               = 0x00100000,
			SSL_OP_EPHEMERAL_RSA                               = 0x00200000,
			SSL_OP_CIPHER_SERVER_PREFERENCE                    = 0x00400000,
			SSL_OP_TLS_ROLLBACK_BUG                            = 0x00800000,
			SSL_OP_NO_SSLv2                                    = 0x01000000,
			SSL_OP_NO_SSLv3                                    = 0x02000000,
			SSL_OP_NO_TLSv1                                    = 0x04000000,
			SSL_OP_PKCS1_CHECK_1                               = 0x08000000,
			SSL_OP_PKCS1_CHECK_2                               = 0x10000000,
			SSL_OP_NETSCAPE_CA_DN_BUG                          = 0x20000000,
			SSL_OP_NETSCAPE_DEMO_CIPHER_CHANGE_BUG             = 0x40000000,
		}

		/// <summary>
		/// Modes are flags, so SSL_MODE_ENABLE_PARTIAL_WRITE | SSL_MODE_AUTO_RETRY sends 0x5 as
		/// command 33.
		/// </summary>
		public static int SSL_CTX_set_mode ( IntPtr ctx, SslMode mode )
		{
			return SSL_CTX_ctrl ( ctx, (int)SslCtrl.SSL_CTRL_MODE, (int)mode, IntPtr.Zero );
		}

		public enum SslMode
		{
			SSL_MODE_ENABLE_PARTIAL_WRITE                      = 0x00000001,
			SSL_MODE_ACCEPT_MOVING_WRITE_BUFFER                = 0x00000002,
			SSL_MODE_AUTO_RETRY                                = 0x00000004,
			SSL_MODE_NO_AUTO_CHAIN                             = 0x00000008,
		}

		public static int SSL_CTX_set_session_cache_mode ( IntPtr ctx, SslCacheCache mode )
		{
			return SSL_CTX_ctrl ( ctx, (int)SslCtrl.SSL_CTRL_SET_SESS_CACHE_MODE, (int)mode, IntPtr.Zero );
		}

		/// <summary>
		/// SSL_SESS_CACHE_BOTH works out to 0x0003 and SSL_SESS_CACHE_NO_INTERNAL to 0x0300; the
		/// wrapper above sends the value as command 44.
		/// </summary>
		public enum SslCacheCache
		{
			SSL_SESS_CACHE_OFF                                 = 0x0000,
			SSL_SESS_CACHE_CLIENT                              = 0x0001,
			SSL_SESS_CACHE_SERVER                              = 0x0002,
			SSL_SESS_CACHE_BOTH                                = (SSL_SESS_CACHE_CLIENT|SSL_SESS_CACHE_SERVER),
			SSL_SESS_CACHE_NO_AUTO_CLEAR                       = 0x0080,
			SSL_SESS_CACHE_NO_INTERNAL_LOOKUP                  = 0x0100,
			SSL_SESS_CACHE_NO_INTERNAL_STORE                   = 0x0200,
			SSL_SESS_CACHE_NO_INTERNAL                         = (SSL_SESS_CACHE_NO_INTERNAL_LOOKUP|SSL_SESS_CACHE_NO_INTERNAL_STORE),
		}

		/// <summary>
		/// Like SSL_CTX_set_options, a macro over SSL_CTX_ctrl with no export of its own.
		/// </summary>
		public static int SSL_CTX_set_tmp_dh ( IntPtr ctx, IntPtr dh )
		{
			// dh goes in the pointer argument and the integer argument is 0; a DH pointer from
			// PEM_read_bio_DHparams fits here.
			return SSL_CTX_ctrl ( ctx, (int)SslCtrl.SSL_CTRL_SET_TMP_DH, 0, dh );
		}

		[DllImport ( ssleay )]
		public static extern int SSL_pending ( IntPtr ssl );

		[DllImport ( ssleay )]
		public static extern IntPtr SSL_new ( IntPtr sslctx );

		[DllImport ( ssleay )]
		public static extern void SSL_free ( IntPtr ssl );

		/// <summary>
		/// This overload takes a pointer to a native string the caller prepared; the overload
		/// further down marshals a managed string as ANSI.
		/// </summary>
		[DllImport(ssleay)]
		public static extern int    SSL_set_cipher_list     (IntPtr ssl, IntPtr cipherlist);

		[DllImport ( ssleay )]
		public static extern int SSL_set_fd ( IntPtr ssl, int sock );

		[DllImport ( ssleay )]
		public static extern int SSL_connect ( IntPtr ssl );

		[DllImport ( ssleay )]
		public static extern int SSL_accept ( IntPtr ssl );

		[DllImport ( ssleay )]
		public static extern int SSL_shutdown ( IntPtr ssl );

		[DllImport ( ssleay )]
		public static extern int SSL_get_error ( IntPtr ssl, int ret_code );

		/// <summary>
		/// num must not exceed buff.Length. A return of zero or less goes, with the same ssl, to
		/// SSL_get_error for the SslError reason.
		/// </summary>
		[DllImport ( ssleay )]
		public static extern int SSL_read ( IntPtr ssl, byte[] buff, int num );

		[DllImport ( ssleay )]
		public static extern int SSL_write ( IntPtr ssl, byte[] buff, int num );

		[DllImport ( ssleay )]
		public static extern int SSL_set_cipher_list ( IntPtr ssl, [In][MarshalAs (UnmanagedType.LPStr)] string list);

		/// <summary>
		/// mode takes SslVerify flags OR'ed together; SSL_VERIFY_PEER |
		/// SSL_VERIFY_FAIL_IF_NO_PEER_CERT is 0x03.
		/// </summary>
		[DllImport ( ssleay )]
		public static extern void SSL_set_verify ( IntPtr ssl, int mode, IntPtr cb);

		[DllImport ( ssleay )]
		public static extern IntPtr SSL_CIPHER_get_name ( IntPtr cipher );

		[DllImport ( ssleay )]
		public static extern IntPtr SSL_get_current_cipher ( IntPtr ssl );

		/// <summary>
		/// Releases buffers that OpenSSL or the helper allocated and handed over, such as the
		/// fingerprint buffer; strings OpenSSL still owns must not go through it.
		/// </summary>
		[DllImport ( libeay )]
		public static extern void CRYPTO_free ( IntPtr p );

		[DllImport ( libeay )]
		public static extern IntPtr CRYPTO_malloc ( int num, IntPtr file, int line );

		[DllImport ( libeay )]
		public static extern IntPtr OPENSSL_malloc ( int num );

		[DllImport ( ssleay )]
		public static extern void OPENSSL_free ( IntPtr adr );

		/// <summary>
		/// SSL_library_init and SSL_load_error_strings belong before any context is created;
		/// without the error strings, GetError text carries little more than codes.
		/// </summary>
		[DllImport ( ssleay )]
		public static extern void SSL_load_error_strings ();

		[DllImport ( ssleay )]
		public static extern void SSL_library_init ();

		/// <summary>
		/// Each returns a method pointer that SSL_CTX_new uses to fix the protocol family and
		/// whether the context acts as client or server.
		/// </summary>
		public class Methods
		{
			[DllImport ( ssleay )]
			public static extern IntPtr SSLv23_server_method ();

			[DllImport ( ssleay )]
			public static extern IntPtr TLSv1_server_method ();

			[DllImport ( ssleay )]
			public static extern IntPtr SSLv23_client_method ();

			[DllImport ( ssleay )]
			public static extern IntPtr TLSv1_client_method ();
		}

		[DllImport ( libeay )]
		private static extern IntPtr SSLeay_version ( int type );

		[DllImport ( libeay )]
		public static extern int RAND_status ();

		/// <summary>
		/// With a null buffer OpenSSL writes into its own static buffer, which is why GetError does
		/// not free the result.
		/// </summary>
		[DllImport ( libeay )]
		public static extern IntPtr ERR_error_string ( int err, IntPtr buff );

		/// <summary>
		/// Removes and returns the earliest code in the calling thread's error queue, so each
		/// GetError call consumes one queued error.
		/// </summary>
		[DllImport ( libeay )]
		public static extern int ERR_get_error ();

		public enum SslVerify
		{
			SSL_VERIFY_NONE                                    = 0x00,
			SSL_VERIFY_PEER                                    = 0x01,
			SSL_VERIFY_FAIL_IF_NO_PEER_CERT                    = 0x02,
			SSL_VERIFY_CLIENT_ONCE                             = 0x04
		}

		[DllImport ( libeay )]
		public static extern void OPENSSL_add_all_algorithms_noconf ();

		[DllImport ( libeay )]
		public static extern void OpenSSL_add_all_ciphers ();

		[DllImport ( libeay )]
		public static extern void OpenSSL_add_all_digests ();

		[DllImport ( libeay )]
		public static extern IntPtr BIO_new_file ( [In][MarshalAs(UnmanagedType.LPStr)] string filename, [In][MarshalAs(UnmanagedType.LPStr)] string mode );

		[DllImport ( libeay )]
		public static extern IntPtr BIO_new_mem_buf ( byte[] buf, int len );

		[DllImport ( libeay )]
		public static extern IntPtr BIO_s_mem ();

		[DllImport ( libeay )]
		public static extern IntPtr BIO_new ( IntPtr type );

		[DllImport ( libeay )]
		public static extern int BIO_read ( IntPtr b, byte[] buf, int len );

		[DllImport ( libeay )]
		public static extern int BIO_write ( IntPtr b, byte[] buf, int len );

		[DllImport ( libeay )]
		public static extern int BIO_puts ( IntPtr b, byte[] buf );

		[DllImport ( libeay )]
		public static extern int BIO_gets ( IntPtr b, byte[] buf, int len );

		[DllImport ( libeay )]
		public static extern void BIO_free ( IntPtr bio );

		[DllImport ( libeay )]
		public static extern IntPtr PEM_read_bio_DHparams ( IntPtr bp, IntPtr x, IntPtr cb, IntPtr u );

		public enum X509Filetype
		{
			X509_FILETYPE_PEM = 1,
			X509_FILETYPE_ASN1 = 2,
			X509_FILETYPE_DEFAULT = 3
		}

		public enum SslCtrl
		{
			SSL_CTRL_SET_TMP_DH                = 3,
			SSL_CTRL_OPTIONS                   = 32,
			SSL_CTRL_MODE                      = 33,
			SSL_CTRL_SET_SESS_CACHE_MODE       = 44,
		}

		/// <summary>
		/// Values returned by SSL_get_error; WANT_READ and WANT_WRITE mean the call should be
		/// repeated once the socket is ready.
		/// </summary>
		public enum SslError
		{
			SSL_ERROR_NONE                = 0,
			SSL_ERROR_SSL                 = 1,
			SSL_ERROR_WANT_READ           = 2,
			SSL_ERROR_WANT_WRITE          = 3,
			SSL_ERROR_WANT_X509_LOOKUP    = 4,
			SSL_ERROR_SYSCALL             = 5,
			SSL_ERROR_ZERO_RETURN         = 6,
			SSL_ERROR_WANT_CONNECT        = 7,
			SSL_ERROR_WANT_ACCEPT         = 8,
		}

		[DllImport ( helperdll, EntryPoint = "DH1080_gen" )]
		public static extern int DH1080_gen ( byte[] priv_key,  ref int privlen, byte[] pub_key,  ref int publen );

		[DllImport ( helperdll, EntryPoint = "DH1080_comp" )]
		public static extern int DH1080_comp ( [MarshalAs(UnmanagedType.LPStr)] string priv_key, [MarshalAs(UnmanagedType.LPStr)] string otherpub_key, byte[] secret_key, ref int secretlen );

		//-------------------------------------------------------------------
		public static string SSL_cipher ( IntPtr ssl )
		{
			string name = "";

			// Fetch last connection ssl cipher
			IntPtr cipher = IntPtr.Zero;
			// A null cipher and a null name both yield the text "Error getting cipher" rather than
			// an exception, so callers cannot tell the two apart.
			cipher = SSL_get_current_cipher ( ssl );
			if ( cipher != IntPtr.Zero )
			{
				// Get string name from structure
				IntPtr cipher_name = IntPtr.Zero;
				cipher_name = SSL_CIPHER_get_name ( cipher );
				if ( cipher_name != IntPtr.Zero )
				{
					// The name and the cipher belong to OpenSSL and are not freed here.
					name = PtrToString ( cipher_name, false );
				}
				else
				{
					name = "Error getting cipher";
				}
			}
			else
			{
				name = "Error getting cipher";
			}

			return name;
		}

		public static string SSL_fingerprint ( IntPtr ssl )
		{
			IntPtr fp = IntPtr.Zero;
			byte[] bytes = new byte[ 0x1000 ] ;
			int length = 0;

			// The helper writes the byte count into length, which must be at most 4096, the size
			// of bytes.
			fp = fingerprint ( ssl, ref length );

			for ( int i = 0; i < length; i++ ) 
			{
				bytes[i] = Marshal.ReadByte ( fp, i );
			}

			// Free memory
			CRYPTO_free ( fp );

			return Encoding.ASCII.GetString ( bytes, 0, length ); 
		}

		public static string SSL_version ()
		{
			string version = "";
			IntPtr ver = IntPtr.Zero;
			ver = SSLeay_version ( 0 );
			if ( ver != IntPtr.Zero )
			{
				version = PtrToString ( ver, false );
			}
			else
			{
				version = "Error getting version";
			}
			return version;
		}

		/// <summary>
		/// Reads a zero-terminated string of at most 1023 bytes from a non-null, readable ptr. With
		/// delete true, CRYPTO_free runs on both the success and the too-long path, so pass true
		/// only for memory the caller owns.
		/// </summary>
		public static string PtrToString ( IntPtr ptr, bool delete )
		{
			int length = 0;
			int itrCnt = 0;
			byte testValue;

			// For "abc" followed by zero, the byte at offset 3 stops the loop with length 3; with
			// no zero in the first 1024 bytes the loop ends at length 1024.
			while ( itrCnt < 1024 )
			{
				testValue = Marshal.ReadByte ( ptr, itrCnt );

				if ( testValue == 0 ) 
				{
					break;
				}

				itrCnt++;
				length++;
			}

			if ( length == 1024 )
			{
				if ( delete )
				{
					CRYPTO_free ( ptr );
				}

				return "Invalid string";
			}

			// Copies exactly length bytes, so the terminator is left out; an empty native string
			// gives an empty result.
			byte[] value = new byte[ length ];
			Marshal.Copy ( ptr, value, 0, length );

			if ( delete )
			{
				CRYPTO_free ( ptr );
			}

			ptr = IntPtr.Zero;

			return Encoding.ASCII.GetString ( value, 0, length );
		}

		public static string GetError()
		{
			IntPtr ptr = IntPtr.Zero;
			ptr = ERR_error_string ( ERR_get_error(), IntPtr.Zero  );
			string ret = "";
			if ( ptr != IntPtr.Zero )
			{
				ret = PtrToString ( ptr  , false );
			}
			else
			{
				ret = "Error getting error string";
			}
			return ret;
		}

		//-------------------------------------------------------------------
		public static bool DH1080_gen ( ref string priv_key, ref string pub_key )
		{
			// On success both strings hold the ASCII text the helper wrote, cut to its lengths; on
			// failure priv_key is "error1", pub_key stays empty and false is returned.
			priv_key = "";
			pub_key = "";

			// The helper reports how many bytes of each buffer it filled, and those counts must
			// stay within 1000.
			byte[] privBuf = new byte[ 1000 ];
			byte[] pubBuf = new byte[ 1000 ];

			int privlen = 0;
			int publen = 0;

			if ( DH1080_gen ( privBuf, ref privlen, pubBuf, ref publen ) == 0 ) 
			{
				priv_key = "error1";
				return false;
			}

			priv_key = System.Text.Encoding.ASCII.GetString ( privBuf, 0, privlen );
			pub_key  = System.Text.Encoding.ASCII.GetString ( pubBuf,  0, publen );
			return true;
		}

		/// <summary>
		/// Both keys must be exactly 181 characters or false returns before any native call;
		/// secretKey is assigned only when the helper returns 1.
		/// </summary>
		public static bool DH1080_comp ( string privKey, string otherPubKey, ref string secretKey )
		{
			if ( privKey.Length != 181 )
			{
				return false;
			}

			if ( otherPubKey.Length != 181 ) 
			{
				return false;
			}

			byte[] secretBuf = new byte[1000];
			int secretlen = 0;

			// Both keys are marshalled as ANSI with a terminating zero; secretlen comes back as
			// the number of bytes written into the 1000-byte buffer.
			if ( DH1080_comp ( privKey, otherPubKey, secretBuf, ref secretlen ) != 1 )
			{
				return false;
			}

			secretKey = System.Text.Encoding.ASCII.GetString ( secretBuf, 0, secretlen ) ;
			return true;
		}
	}
}
