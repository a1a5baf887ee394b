using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;

namespace keyfile
{
	public class KeyFile
	{
		private static string _des_iv = "EF23AB6A";
		public static string des_iv
		{
			set { _des_iv = value; setdeskey(_deskey); }
		}

		private static string _salt = "<SALT_PLACEHOLDER>";
		public static string salt
		{
			set { _salt = value; }
		}

		private static string _deskey = "<DES_KEY_PLACEHOLDER>";
		public static string deskey
		{
			set { _deskey = value; setdeskey(_deskey); }
		}

		private static SymmetricAlgorithm des = new DESCryptoServiceProvider();

		static KeyFile()
		{
			setdeskey(_deskey);
		}

		public KeyFile()
		{
		}

		private static bool setdeskey(string k)
		{
			try
			{
				string hash = "";
				
				if ( !getMD5(k, ref hash) ) return false;
				
				byte[] bkey = System.Text.Encoding.UTF8.GetBytes(hash.ToCharArray(), 0, 8);
				
				byte[] biv = System.Text.Encoding.UTF8.GetBytes(_des_iv);
				
				des.Key = bkey;
				des.IV = biv;
				
				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in setdeskey... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool getMD5(string input, ref string hash)
		{
			try
			{
				MD5 md5 = MD5.Create();
				byte[] hashBytes = md5.ComputeHash(Encoding.Default.GetBytes(input));
				hash = Convert.ToBase64String(hashBytes);        
				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in getMD5... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool DesEncrypt(string PlainText, ref string CipherText)
		{
			try
			{
				MemoryStream inputMemoryStream = new MemoryStream();
				CryptoStream encStream = new CryptoStream(inputMemoryStream, des.CreateEncryptor(), CryptoStreamMode.Write);
				StreamWriter sr = new StreamWriter(encStream);

				sr.WriteLine(PlainText);
				sr.Close();
				encStream.Close();
				
				byte[] buffer = (inputMemoryStream.ToArray());        
				
				inputMemoryStream.Close();
				CipherText = Convert.ToBase64String(buffer);
				return true;
			}
			catch(Exception e) 
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in DesEncrypt... {0}", e.ToString());
#endif
				return false;
			}

		}
		public static bool DesDecrypt(string CipherText, ref string PlainText)
		{
			try
			{
				byte[] buffer = Convert.FromBase64String(CipherText);
				MemoryStream outputMemoryStream = new MemoryStream(buffer);
				CryptoStream decStream = new CryptoStream(outputMemoryStream, des.CreateDecryptor(), CryptoStreamMode.Read);
				StreamReader printReader = new StreamReader(decStream);

				string temp = printReader.ReadLine();

				printReader.Close();
				decStream.Close();
				outputMemoryStream.Close();
				PlainText = temp;
				
				return true;
			}
			catch(Exception e) 
			{
#if(DEBUG)
				Console.Error.WriteLine("Exception in DesDecrypt: ... {0}", e.ToString());
#endif
				return false;
			}
		}

		public class KeyEntry
		{
			[XmlIgnore]
			public bool decrypt_error ;
			
			protected CultureInfo ci = new CultureInfo("de-DE");
			public string _appname = "";
			public string _username = "";
			public string _hash = "";
			public string _enddate = "";
			public string _noexpire = "";
			public string _timeserverlist = "";
			public string _forcentp = "";

			[XmlIgnore]
			public string appname
			{
				get
				{
					string s = "";
					if (!DesDecrypt(_appname, ref s))
					{
						decrypt_error = true;
						return "";
					}
					else return s;
				}
				set { DesEncrypt(value, ref _appname); }
			}

			[XmlIgnore]
			public string timeserverlist
			{
				get
				{
					string s = "";
					if (!DesDecrypt(_timeserverlist, ref s))
					{
						decrypt_error = true;
						return "";
					}
					else return s;
				}
				set { DesEncrypt(value, ref _timeserverlist); }
			}

			[XmlIgnore]
			public string username
			{
				get
				{
					string s = "";
					if (!DesDecrypt(_username, ref s))
					{
						decrypt_error = true;
						return "";
					}
					else return s;
				}
				set { DesEncrypt(value, ref _username); }
			}

			[XmlIgnore]
			public bool noexpire
			{
				get
				{
					string s = "";
					if (!DesDecrypt(_noexpire, ref s))
					{
						decrypt_error = true;
						return false;
					}
					else return Convert.ToBoolean(s, ci);
				}
				set
				{
					string s = "";
					s = value.ToString(ci);
					DesEncrypt(s, ref _noexpire);
				}
			}

			[XmlIgnore]
			public bool forcentp
			{
				get
				{
					string s = "";
					if (!DesDecrypt(_forcentp, ref s))
					{
						decrypt_error = true;
						return false;
					}
					else return Convert.ToBoolean(s, ci);
				}
				set
				{
					string s = "";
					s = value.ToString(ci);
					DesEncrypt(s, ref _forcentp);
				}
			}

			[XmlIgnore]
			public DateTime enddate
			{
				get
				{
					string s = "";
					if (!DesDecrypt(_enddate, ref s))
					{
						decrypt_error = true;
						return DateTime.Now;
					}
					else
					{
						DateTime dt = Convert.ToDateTime(s, ci);
						return dt;
					}
				}
				set
				{
					string s = "";
					s = value.ToString(ci);
					DesEncrypt(s, ref _enddate);
				}
			}

			[XmlIgnore]
			public bool expired
			{
				get
				{
					TimeServer ts = new TimeServer();
					ts.serverList = this.timeserverlist;
					DateTime now = new DateTime();
					if (!ts.GetTime( ref now) )
					{
						if(forcentp) return true;
						else now = DateTime.Now;
					}
					
					if(this.enddate < now && noexpire == false) return true;
					else return false;
				}
			}

			public KeyEntry()
			{
				_saltstr = _salt;
			}

			protected string _saltstr = "";

			public virtual bool GetHash(ref string hash)
			{
				try
				{
					string body = "";

					body = this.timeserverlist + 
						this.appname + 
						this.username + 
						this.forcentp.ToString() + 
						this.noexpire.ToString(ci) +
						this.enddate.ToString(ci);
					
					if(this.decrypt_error)
					{
						return false;
					}
					
					string s = "";
					
					if ( !SHA1(_saltstr + body, ref s) ) return false;

					hash = s;

					return true;
				}
				catch(Exception e)
				{
#if(DEBUG)
					Console.Error.WriteLine("exception in GetHash... {0}", e.ToString());
#endif
					hash = "";
					return false;
				}
			}
		}

		public static bool WriteKeyFile(Type type, KeyEntry kf, string filename)
		{
			TextWriter tw = null;

			try
			{
				tw = new StreamWriter(filename, false);
				XmlSerializer xs = new XmlSerializer(type);
				xs.Serialize(tw, kf);
				tw.Close();
				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in WriteKeyFile... {0}", e.ToString());
#endif
				if (tw != null) tw.Close();
				return false;
			}
		}

		public static bool ReadKeyFile(Type type, ref KeyEntry kf, string filename)
		{
			FileStream fs = null;
			
			try
			{
				if (!File.Exists(filename)) return false;
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				XmlSerializer xs = new XmlSerializer(type);
				kf = (KeyEntry)xs.Deserialize(fs);
				fs.Close();
				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in ReadKeyFile... {0}", e.ToString());
#endif
				if (fs != null) fs.Close();
				return false;
			}
		}

		public static bool GenDsa(
			ref DSAParameters publicKey, 
			ref DSAParameters privateKey, 
			string pubfile, 
			string privfile)
		{
			try
			{
				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
 
				publicKey = Alice.ExportParameters(false);
				privateKey = Alice.ExportParameters(true);

				if(pubfile != "")
				{
					string pubkeytext = Alice.ToXmlString(false);

					TextWriter tw = null;
					tw = new StreamWriter(pubfile, false);

					if ( tw == null ) return false;

					tw.WriteLine(pubkeytext);

					tw.Close();
				}
				
				if(privfile != "")
				{
					string privkeytext = Alice.ToXmlString(true);
					
					TextWriter tw = null;
					tw = new StreamWriter(privfile, false);

					if ( tw == null ) return false;

					tw.WriteLine(privkeytext);
					
					tw.Close();
				}				

				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in GenDsa... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool ReadPubKey(ref DSAParameters pubKey, string pubfile)
		{
			try
			{
				TextReader tr = null;	
				if ( !File.Exists(pubfile) ) return false;
				
				tr = new StreamReader(pubfile);
				
				string pubkeytext = "";
				pubkeytext = tr.ReadToEnd();
				
				tr.Close();
				
				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
				Alice.FromXmlString(pubkeytext);
				pubKey = Alice.ExportParameters(false);

				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in ReadPubKey... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool ReadPubKey(ref DSAParameters pubKey, Stream pubStream)
		{
			try
			{
				if(pubStream == null) return false;

				TextReader tr = new StreamReader(pubStream);

				string pubkeytext = tr.ReadToEnd();
				
				tr.Close();

				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
				Alice.FromXmlString(pubkeytext);
				pubKey = Alice.ExportParameters(false);

				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in ReadPubKey... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool ReadPrivKey(ref DSAParameters privKey, string privfile)
		{
			try
			{
				TextReader tr = null;	
				if ( !File.Exists(privfile) ) return false;
				
				tr = new StreamReader(privfile);
				
				string privkeytext = "";
				privkeytext = tr.ReadToEnd();
				
				tr.Close();
				
				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
				Alice.FromXmlString(privkeytext);
				privKey = Alice.ExportParameters(true);
			
				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in ReadPrivKey... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool ReadPrivKey(ref DSAParameters privKey, Stream privStream)
		{
			try
			{
				if(privStream == null) return false;

				TextReader tr = new StreamReader(privStream);
				
				string privkeytext = tr.ReadToEnd();
				
				tr.Close();
				
				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
				Alice.FromXmlString(privkeytext);
				privKey = Alice.ExportParameters(true);

				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in ReadPrivKey... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool SHA1(string data, ref string hash)
		{
			try
			{
				SHA1CryptoServiceProvider SHA = new SHA1CryptoServiceProvider();
				byte[] dat = Encoding.UTF32.GetBytes(data);
				byte[] ha  = SHA.ComputeHash(dat);
				hash = Convert.ToBase64String(ha); 
				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in SHA1... {0}", e.ToString());
#endif
				return false;
			}
		}

		public static bool SignHash(string hash, ref string signedhash, DSAParameters privkey)
		{
			try
			{
				byte[] temphash = Convert.FromBase64String(hash);
				
				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
				Alice.ImportParameters(privkey);
				byte[] sdata = Alice.SignHash(temphash, "SHA1");
				signedhash = Convert.ToBase64String(sdata);

				return true;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in SignHash... {0}", e.ToString());
#endif
				return false;
			}
		} 

		public static bool VerifyHash(string hash, string signedhash, DSAParameters pubkey)
		{
			try
			{
				byte[] temphash = Convert.FromBase64String(hash);
				DSACryptoServiceProvider Alice = new DSACryptoServiceProvider();
				Alice.ImportParameters(pubkey);
				byte[] sdata = Convert.FromBase64String(signedhash);

				
				if(Alice.VerifyHash(temphash, "SHA1", sdata))
					return true;
				else
					return false;
			}
			catch(Exception e)
			{
#if(DEBUG)
				Console.Error.WriteLine("exception in VerifyHash... {0}", e.ToString());
#endif
				return false;
			}
		}
	}
}
