/*
 * Defines XML-persisted collections of configuration entries. Each class derives from XmlFile,
 * holds one public List<BaseEntry>, and overrides Copy so that XmlFile.ReadFile can move freshly
 * deserialized data into the live instance. The XmlInclude attributes name the concrete BaseEntry
 * subclasses the serializer must recognise inside each list. FtpEntryList also adds lookup and
 * insertion by site name, treating each entry it visits as an FtpEntry.
 */
using System;
using System.Xml.Serialization;
using xmlfile;
using System.Collections.Generic;
using System.Net.Sockets;

namespace BaseList
{
    /// <summary>
    /// XmlSerializer can only write and read derived types held in a List&lt;BaseEntry&gt; if they
    /// are declared here, so an entry of an unlisted subclass makes serialization throw.
    /// </summary>
    [XmlInclude(typeof(IrcChannel)),
     XmlInclude(typeof(IrcOptions)),
     XmlInclude(typeof(IrcUser))]
    public class IrcOptionsList : XmlFile
    {
        /// <summary>
        /// Takes over the list reference from indata rather than copying its items, so both objects
        /// then share one list. If indata is not an IrcOptionsList, the cast throws and the current
        /// list is kept; every list class below follows the same pattern.
        /// </summary>
        public override void Copy(XmlFile indata)
        {
            try
            {
                ircoptionslist = ((IrcOptionsList)indata).ircoptionslist;
            }
            catch (Exception)
            {
            }
        }

        public List<BaseEntry> ircoptionslist = new List<BaseEntry>();
    }

	[XmlInclude(typeof(Socks5User)),
     XmlInclude(typeof(Socks5Options)),
     XmlInclude(typeof(IpRange))]
	public class Socks5OptionsList : XmlFile
	{
		public override void Copy(XmlFile indata)
		{
			try {
				socks5optionslist = ((Socks5OptionsList)indata).socks5optionslist;
			} catch (Exception) {
			}
		}

		public List<BaseEntry> socks5optionslist = new List<BaseEntry>();
	}

	[XmlInclude(typeof(Socks5Entry))]
	public class Socks5List : XmlFile
	{
		public override void Copy(XmlFile indata)
		{
			try {
				socks5list = ((Socks5List)indata).socks5list;
			} catch (Exception) {
			}
		}

		public List<BaseEntry> socks5list = new List<BaseEntry>();
	}

	[XmlInclude(typeof(SectionEntry))]
	public class SectionList : XmlFile
	{
		public override void Copy(XmlFile indata)
		{
			try {
				sectionlist = ((SectionList)indata).sectionlist;
			} catch (Exception) {
			}
		}

		public List<BaseEntry> sectionlist = new List<BaseEntry>();
	}

	[XmlInclude(typeof(SkipTargetEntry))]
	public class SkipList : XmlFile
	{
		public override void Copy(XmlFile indata)
		{
			try {
				skiplist = ((SkipList)indata).skiplist;
			} catch (Exception) {
			}
		}

		public List<BaseEntry> skiplist = new List<BaseEntry>();
	}

    [XmlInclude(typeof(ExcludeDir)),
     XmlInclude(typeof(DirListExcludeDir)),
     XmlInclude(typeof(CompleteExcludeDir))]
	public class ExcludeList : XmlFile
	{
		public override void Copy(XmlFile indata)
		{
			try {
				excludelist = ((ExcludeList)indata).excludelist;
			} catch (Exception) {
			}
		}

		public List<BaseEntry> excludelist = new List<BaseEntry>();
	}

    /// <summary>
    /// This list may mix several entry kinds, but the site methods below cast every entry they
    /// visit to FtpEntry.
    /// </summary>
    [XmlInclude(typeof(SearchTargetEntry)),
     XmlInclude(typeof(SectionEntry)),
     XmlInclude(typeof(FtpEntry)),
     XmlInclude(typeof(FtpSectionEntry)),
     XmlInclude(typeof(SkipTargetEntry)),
     XmlInclude(typeof(SearchPathEntry)),
     XmlInclude(typeof(SearchRegexEntry)),
     XmlInclude(typeof(BncEntry))]
	public class FtpEntryList : XmlFile
	{
		public override void Copy(XmlFile indata)
		{
			try {
				ftpentrylist = ((FtpEntryList)indata).ftpentrylist;
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Adds a site only when no existing entry has the same name, so the first entry with a
		/// given name stays and later repeats are dropped silently. An entry that is not an
		/// FtpEntry makes the cast throw, and the catch then ends the call with nothing added.
		/// </summary>
		public void AddSite(string name, string type, string username, string userpass)
		{
			try {
                for (int i = 0; i < ftpentrylist.Count; i++)
                {
                    if (((FtpEntry)ftpentrylist[i]).name == name)
                    {
                        return;
                    }
                }
				FtpEntry entry = new FtpEntry();
				entry.name = name;
				entry.type = type;
				entry.username = username;
                entry.userpass = userpass;
                ftpentrylist.Add(entry);
			} catch (Exception){
			}
		}

		/// <summary>
		/// On a match, entry is set to the stored object itself, so edits made through it change
		/// the list. With no match or an exception it returns false and leaves entry as it was
		/// passed in.
		/// </summary>
		public bool GetSite(string name, ref FtpEntry entry)
		{
			try {
                for (int i = 0; i < ftpentrylist.Count; i++)
                {
                    if (((FtpEntry)ftpentrylist[i]).name == name)
                    {
                        entry = (FtpEntry)ftpentrylist[i];
                        return true;
                    }
                }
                return false;
			} catch (Exception){
				return false;
			}
		}

        /// <summary>
        /// Unlike AddSite and GetSite, this keeps scanning after a match, so every entry with that
        /// name gets the BNC added; an unknown name does nothing.
        /// </summary>
        public void AddBnc(string name, string ip, int port)
        {
            try
            {
                for (int i = 0; i < ftpentrylist.Count; i++)
                {
                    if (((FtpEntry)ftpentrylist[i]).name == name)
                    {
                        ((FtpEntry)ftpentrylist[i]).AddBnc(ip, port);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

		public List<BaseEntry> ftpentrylist = new List<BaseEntry>();
	}
}
