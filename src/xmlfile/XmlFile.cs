/*
 * Base class for settings objects saved as files. WriteFile serializes the object to XML, gzips
 * it, optionally encrypts it with DES and writes the bytes; ReadFile runs the same steps backwards
 * and hands the result to the subclass through Copy. Encryption is active only after setdeskey has
 * run, so the key must be set before either call. Failures show a message box and return false
 * instead of throwing.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace xmlfile
{
    public class XmlFile
    {
		public XmlFile() {
		}

		/// <summary>
		/// type selects the XmlSerializer and must be a type this object can be serialized as,
		/// normally its own runtime type. All stages run in memory and the file is created,
		/// truncating any old one, only at the end, so an earlier failure leaves the existing file
		/// intact.
		/// </summary>
		public bool WriteFile(Type type, string filename)
		{
            FileStream outStream = null;
            GZipStream zipStream = null;
            MemoryStream stream = null;
            MemoryStream streamtemp = null;
            MemoryStream streamtemp2 = null;
            System.Security.Cryptography.CryptoStream cryptostream = null;

			try {
                stream = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(type);
                serializer.Serialize(stream, this);

                streamtemp = new MemoryStream();
                // leaveOpen is true so streamtemp still holds the data after Close, which is
                // needed to flush the gzip trailer.
                zipStream = new GZipStream(streamtemp, CompressionMode.Compress, true);
                zipStream.Write(stream.ToArray(), 0, (int)stream.Length);
                zipStream.Close();

                streamtemp2 = new MemoryStream();
                streamtemp.Seek(0, SeekOrigin.Begin);

                if (use_des)
                {
					cryptostream = new System.Security.Cryptography.CryptoStream(streamtemp2,
                        deskey.CreateEncryptor(),
                        System.Security.Cryptography.CryptoStreamMode.Write);
                    cryptostream.Write(streamtemp.ToArray(), 0, (int)streamtemp.Length);
					// Closing the CryptoStream writes the final padded block and also closes
					// streamtemp2; ToArray still works on a closed MemoryStream, so the bytes are
					// copied into a fresh open stream.
					cryptostream.Close();
                    byte[] b = streamtemp2.ToArray();
                    streamtemp2 = new MemoryStream(b);//resetpos!!
                }
                else
                {
                    streamtemp.WriteTo(streamtemp2);
                }

                streamtemp2.Seek(0, SeekOrigin.Begin);
                outStream = new FileStream(filename, FileMode.Create, FileAccess.Write);
                outStream.Write(streamtemp2.ToArray(), 0, (int)streamtemp2.Length);

                streamtemp2.Close();
                outStream.Close();
                streamtemp.Close();
                stream.Close();

                return true;				
			} catch (System.Security.Cryptography.CryptographicException){
                if (outStream != null) { outStream.Close(); }
                if (zipStream != null) { zipStream.Close(); }
                if (stream != null) { stream.Close(); }
                if (streamtemp != null) { streamtemp.Close(); }
                if (streamtemp2 != null) { streamtemp2.Close(); }
                MessageBox.Show("Writing ini file " + filename + " failed!");
                return false;
			} catch (Exception){
                if (outStream != null) { outStream.Close(); }
                if (zipStream != null) { zipStream.Close(); }
                if (stream != null) { stream.Close(); }
                if (streamtemp != null) { streamtemp.Close(); }
                if (streamtemp2 != null) { streamtemp2.Close(); }
                if (cryptostream != null) { cryptostream.Close(); }
                MessageBox.Show("Writing ini file " + filename + " failed!");
                return false;
			}
		}

        /// <summary>
        /// ReadFile calls this with the deserialized object; the base version ignores it, so a
        /// subclass that does not override it loads nothing.
        /// </summary>
        public virtual void Copy(XmlFile indata)
        {
        }

        /// <summary>
        /// Returns true after a successful load and also when the file is missing. In that case a
        /// default instance of type is written under filename and this object keeps its current
        /// values; the result of that write is not checked.
        /// </summary>
        public bool ReadFile(Type type, string filename)
        {
            FileStream inStream = null;
            GZipStream zipStream = null;
            MemoryStream stream = null;
            MemoryStream streamtemp = null;
            MemoryStream streamtemp2 = null;
            System.Security.Cryptography.CryptoStream cryptostream = null;

			try {
                if (File.Exists(filename))
                {
                    inStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                    streamtemp = new MemoryStream();
                    byte[] buf = new byte[4096];
                    int i = 0;
                    while ((i = inStream.Read(buf, 0, buf.Length)) > 0)
                    {
                        streamtemp.Write(buf, 0, i);
                    }
                    inStream.Close();
                    streamtemp.Seek(0, SeekOrigin.Begin);
                    streamtemp2 = new MemoryStream();
                    // A decryption error raised as CryptographicException lands in the first
                    // catch.
                    if (use_des)
                    {
                        cryptostream = new System.Security.Cryptography.CryptoStream(streamtemp,
                            deskey.CreateDecryptor(),
                            System.Security.Cryptography.CryptoStreamMode.Read);
                        i = 0;
                        while ((i = cryptostream.Read(buf, 0, buf.Length)) > 0)
                        {
                            streamtemp2.Write(buf, 0, i);
                        }
                        cryptostream.Close();
                    }
                    else
                    {
                        streamtemp.WriteTo(streamtemp2);
                    }
                    streamtemp2.Seek(0, SeekOrigin.Begin);
                    stream = new MemoryStream();
                    // leaveOpen lets streamtemp2 outlive zipStream; data that is not valid gzip
                    // makes Read throw and ends in the general catch.
                    zipStream = new GZipStream(streamtemp2, CompressionMode.Decompress, true);
                    i = 0;
                    while ((i = zipStream.Read(buf, 0, buf.Length)) > 0)
                    {
                        stream.Write(buf, 0, i);
                    }
                    zipStream.Close();

                    stream.Seek(0, SeekOrigin.Begin);

                    XmlSerializer serializer = new XmlSerializer(type);
                    // The cast expects type to derive from XmlFile, and Copy then decides what
                    // this instance keeps from the result.
                    XmlFile read_data = (XmlFile)serializer.Deserialize(stream);

                    stream.Close();
                    streamtemp.Close();
                    
                    this.Copy(read_data);

                    return true;
                }
                else 
                {
                    // Requires a public parameterless constructor on type; the new object carries
                    // default field values.
                    XmlFile newobj = (XmlFile)Activator.CreateInstance(type);
                    if (use_des)
                    {
                        // pass is the passphrase stored by setdeskey, so the default file is
                        // encrypted the same way as later saves.
                        newobj.setdeskey(pass);
                    }
                    newobj.WriteFile(type, filename);
                    return true;
                }
			} catch (System.Security.Cryptography.CryptographicException) {
                if ( inStream != null) { inStream.Close(); }
                if ( streamtemp != null) { streamtemp.Close(); }
                if ( zipStream != null) { zipStream.Close(); }
                if ( stream != null) { stream.Close(); }
                if ( streamtemp2 != null) { streamtemp2.Close(); }
                MessageBox.Show("Reading ini file " + filename + " failed!");
                return false;
			} catch (Exception){
                if (inStream != null) { inStream.Close(); }
                if (streamtemp != null) { streamtemp.Close(); }
                if (zipStream != null) { zipStream.Close(); }
                if (stream != null) { stream.Close(); }
                if (streamtemp2 != null) { streamtemp2.Close(); }
                if (cryptostream != null) { cryptostream.Close(); }
                MessageBox.Show("Reading ini file " + filename + " failed!");
                return false;
			}
        }

        /// <summary>
        /// Hashes the bytes of input in the system default encoding, so non-ASCII text can hash
        /// differently on machines with other code pages. Returns 32 lowercase hex characters, or
        /// "" on failure.
        /// </summary>
        public string getMD5(string input)
        {
			try {
                System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
                byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));

                System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                return sBuilder.ToString();
			} catch (Exception e){
                e.ToString();
                return "";
			}
        }

        /// <summary>
        /// Same as getMD5 but with SHA-1, giving 40 hex characters.
        /// </summary>
        public string getSHA1(string input)
        {
			try {
                System.Security.Cryptography.SHA1 sha1Hasher = System.Security.Cryptography.SHA1.Create();
                byte[] data = sha1Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
                System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                return sBuilder.ToString();
            }catch (Exception e){
				e.ToString();
                return "";
			}
        }

        /// <summary>
        /// Two lowercase hex digits per byte, e.g. {0x0A, 0xFF} gives "0aff"; null input gives "".
        /// </summary>
        public string byte2hex(byte[] input)
        {
			try {
                string res = "";
                for (int i = 0; i < input.Length; i++)
                {
                    res += input[i].ToString("x2");
                }

                return res;            
			} catch (Exception e){
				e.ToString();
                return "";
			}
        }
        /// <summary>
        /// Reads pairs of hex digits in either case and drops an odd trailing character, so "0aF"
        /// gives {0x0A}. Any invalid pair or null input gives an empty array.
        /// </summary>
        public byte[] hex2byte(string input)
        {
			try {
                int length = input.Length / 2;
                byte[] res = new byte[length];

                for (int i = 0; i < length; i++) {
                    res[i] = Convert.ToByte(input.Substring(i * 2, 2), 16);
                }

                return res;
			} catch (Exception e){
				e.ToString();
                return new byte[0];
			}
        }

        [XmlIgnore]
        protected string des_iv = "A53FD10C";
        /// <summary>
        /// Stays null until setdeskey runs; ReadFile and WriteFile use it only while use_des is
        /// true.
        /// </summary>
        [XmlIgnore]
        public System.Security.Cryptography.SymmetricAlgorithm deskey;
        [XmlIgnore]
        protected bool use_des;
        [XmlIgnore]
        protected string pass = "";

		/// <summary>
		/// Derives the DES key from the first 8 characters of the MD5 hex string of k, taken as 8
		/// UTF-8 bytes to fill the 64-bit key, and uses the 8-character des_iv string as the IV
		/// bytes. use_des and pass are updated last, only after key and IV are set.
		/// </summary>
		public void setdeskey(string k)
		{
			try {
                deskey = new System.Security.Cryptography.DESCryptoServiceProvider();
				string str = getMD5(k);
                byte[] key = System.Text.Encoding.UTF8.GetBytes(str.ToCharArray(), 0, 8);
                byte[] iv = System.Text.Encoding.UTF8.GetBytes(des_iv);
                deskey.Key = key;
				deskey.IV = iv;
                use_des = true;
                pass = k;
			} catch (Exception e){
                e.ToString();
			}
        }
    }
}
