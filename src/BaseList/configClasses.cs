/*
 * Holds the settings for the local SOCKS5 server and its users, for upstream SOCKS5 proxies, and
 * for the IRC connection with its users and channels, as public fields that
 * System.Xml.Serialization reads and writes. Fields marked XmlIgnore hold state built at runtime,
 * such as joined flags, channel user lists, key material and proxy lists. They are left out of the
 * saved XML, so after loading they come back at their initializer values or null. Nested
 * collections are typed as List<BaseEntry>, so readers must cast each item to its concrete class.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BaseList
{
    public class Socks5Options :BaseEntry
    {
        public bool allownopass;
        public bool usesocks;
        public int listenport;
        public string listenip = "";
        public string connectip = "";
        /// <summary>
        /// bindstart and bindend default to the span from 40000 to 42000.
        /// </summary>
        public int bindstart = 40000;
        public int bindend = 42000;
        public bool useident = true;
        public bool minimized = false;
        public bool showInfo = false;
        public bool showWarning=true;
        public bool showError=true;
        public bool directstart = false;
        public bool serverssl = false;
        /// <summary>
        /// Saved with the options, but each item is typed as BaseEntry, so code reading a user must
        /// cast it back to the concrete class.
        /// </summary>
        public List<BaseEntry> socks5user = new List<BaseEntry>();
        /// <summary>
        /// Not saved, so it is null after loading until code assigns it.
        /// </summary>
        [XmlIgnore]
        public List<BaseEntry> socks5list;
    }

    public class Socks5User: BaseEntry
    {
    }

    public class IpRange: BaseEntry
    {
    }

    public class Socks5Entry: BaseEntry
    {
        public string ip = "";
        public int port;
        public string username = "";
        public string userpass = "";
        public string name = "";
        public bool usessl=false;
        /// <summary>
        /// Not saved and defaulting to true, so every proxy counts as working again after each
        /// load.
        /// </summary>
        [XmlIgnore]
        public bool working = true;
    }

    public class IrcUser: BaseEntry
    {
        public string host = "";
        public string username = "";
        public string flags = "";
        public string pass = "";
        public string nick = "";
        /// <summary>
        /// The key fields and authed are not saved, so after loading each user starts with empty
        /// keys and authed false.
        /// </summary>
        [XmlIgnore]
        public string blowkey = "";
        [XmlIgnore]
        public string myPubKey = "";
        [XmlIgnore]
        public string myPrivKey = "";
        [XmlIgnore]
        public string otherPubKey = "";
        [XmlIgnore]
        public bool authed = false;
    }

    public class IrcChannel: BaseEntry
    {
        public string name = "";
		public string key="";
        public string blowkey = "";
        public string defaultdir = "";
        public string defaultsite = "";
        /// <summary>
        /// Rebuilt at runtime: after loading, userlist is a new empty list and joined is false.
        /// </summary>
        [XmlIgnore]
        public List<string> userlist = new List<string>();
        public int maxsize;
        [XmlIgnore]
        public bool joined;
        public bool usenoleech=false;
    }

    public class IrcOptions :BaseEntry
    {
        public string ip="";
        public int port;
        public string nick="";
		public string altnick="";
        public string userinfo="";
        public string username="";
        public bool reconnect=true;
        public bool sslserver=false;
        public int socks5port;
        public string socks5ip="";
        public string socks5user="";
        public string socks5pass="";
        public string socks5name="NONE";
        public bool usesocks5=false;
        public bool usebnc=false;
        public string bncpass="";
        public bool socks5ssl=false;
        public string version="mIRC v6.29-patched Khaled Mardam-Bey";
        public string commandprefix = "&";
        public bool autodebug=false;
        public bool autosilent=false;
        public bool autodummy=false;
        public string autochan="";
        public int autointervall=60;
        public bool useautothread=false;
        public List<BaseEntry> ircuser = new List<BaseEntry>();
        public List<BaseEntry> ircchannel = new List<BaseEntry>();
        /// <summary>
        /// Not saved, so it is null after loading until code assigns it.
        /// </summary>
        [XmlIgnore]
        public List<BaseEntry> socks5list;
    }
}
