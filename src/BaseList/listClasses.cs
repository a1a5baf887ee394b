/*
 * Defines the XML-saved list entries for sections, skip patterns, FTP sites with their bouncers,
 * search paths and regexes, and excluded directories, plus the runtime-only ReleaseInfo record.
 * FtpEntry adds lookups over its own lists: sectionlist maps a name to a section and directory,
 * and entrylist keeps bouncer addresses unique and is searched by their working flag. These
 * lookups cast every item of a list to one class, so each list must hold only that class. A wrong
 * item throws an InvalidCastException, which AddBnc and GetBnc swallow but HasSectionEntry and
 * GetSectionInfo do not.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

//Die Xmllistenklassen

namespace BaseList
{
	#region SectionList
	public class SectionEntry: BaseEntry
	{
		public string name="";
	}
	#endregion

	#region SkipTargetList
	public class SkipTargetEntry: BaseEntry
	{
		public bool caseinsensitive=false;
		public string regexp="";
		public string description="";
	}
	#endregion
	
	#region FtpSectionList
	public class FtpSectionEntry: BaseEntry
	{
		public string sectionname="";
		public string name="";
		public string dir="";
	}
	#endregion

	#region FtpList
	#region BncEntry
	public class BncEntry: BaseEntry
	{
		public string ip="";
		public int port;
        /// <summary>
        /// Unlike Socks5Entry.working, this flag has no XmlIgnore, so a false value is saved and
        /// stays false after reload.
        /// </summary>
        public bool working = true; 
	}
	#endregion

	#region FtpEntry
	public class FtpEntry :BaseEntry
	{
		public string name="";
		public string type="";
        public List<BaseEntry> entrylist = new List<BaseEntry>();
        public List<BaseEntry> sectionlist = new List<BaseEntry>();
        public List<BaseEntry> pathlist = new List<BaseEntry>();
        public int socks5port;
		public string username="";
		public string userpass="";
		public string socks5ip="";
		public string socks5user="";
		public string socks5pass="";
		public string socks5name="NONE";
        public bool controlssl = true;
        public bool dirlistssl = true;
        public bool datassl = true;
        public bool fxpssl = true;	
		public bool socks5ssl=false;
		public bool usesocks=false;
		public string notfound="200 0 directories found.";
		public string searchregexp="^200- /.*$rel$ .*";
		public string ircnet="";
		public string precmd="site pre %rel %section";
		public string completestring="^\\[.*\\] - \\( .*M .*F - COMPLETE.*\\) - \\[.*\\]";
		public string incompletestring="^\\[.*\\] -.*Complete -.*\\[.*\\]";
		public string reltrackfile="";
		public bool iscompletedir=true;
        public int logintimeout = 30;
		public bool leechslot=false;
		public bool needinvite=false;
		public bool usestat=false;
        /// <summary>
        /// Not saved, so it is a new empty list after each load.
        /// </summary>
        [XmlIgnore]
        public List<ReleaseInfo> relinfo = new List<ReleaseInfo>();
        /// <summary>
        /// Saved with the site, so a false value persists across reloads.
        /// </summary>
        public bool working = true;
        #region public funtions
		public FtpEntry()
		{
			
		}
        
        /// <summary>
        /// Compares name against each FtpSectionEntry.name with ==, so the match is exact and
        /// case-sensitive; an empty sectionlist gives false.
        /// </summary>
        public bool HasSectionEntry(string name)
		{
			for(int a=0;a<sectionlist.Count;a++)
			{
				if(((FtpSectionEntry)sectionlist[a]).name==name)
				{
					return true;
				}
			}
			return false;
		}
        
        /// <summary>
        /// Leaves section and dir untouched when nothing matches, so callers should preset them or
        /// check HasSectionEntry first. The loop does not stop at a match, so with duplicate names
        /// the last entry wins: entries (x, /a) then (x, /b) give dir /b.
        /// </summary>
        public void GetSectionInfo(string name,ref string section,ref string dir)
		{
			for(int a=0;a<sectionlist.Count;a++)
			{
				if(((FtpSectionEntry)sectionlist[a]).name==name)
				{
					section=((FtpSectionEntry)sectionlist[a]).sectionname;
					dir=((FtpSectionEntry)sectionlist[a]).dir;
				}
			}
		}
        
        public void AddBnc(string ip,int port)
		{
			try
			{
				BncEntry b=new BncEntry();
				for(int a=0;a<entrylist.Count;a++)
				{
					if(((BncEntry)entrylist[a]).ip==ip && ((BncEntry)entrylist[a]).port==port)
					{
						return;
					}
				}
				b.ip=ip;
				b.port=port;
				entrylist.Add(b);
			}
			catch(Exception)
			{
				
			}
		}
        
        /// <summary>
        /// Hands back the first entry in list order whose working flag is true. On an empty list,
        /// no working entry or a failed cast, it returns false and leaves bncentry unchanged. The
        /// caller gets the same object, so setting its working flag to false makes the next call
        /// move on to the following bouncer.
        /// </summary>
        public bool GetBnc(ref BncEntry bncentry)
		{
			try
			{
				for(int a=0;a<entrylist.Count;a++)
				{
					if(((BncEntry)entrylist[a]).working)
					{
						bncentry=((BncEntry)entrylist[a]);
						return true;
					}
				}
				return false;
			}
			catch(Exception)
			{
				return false;
			}
		}
        #endregion
	}
	#endregion
	#endregion

    #region SearchList
    public class SearchTargetEntry : BaseEntry
    {
        public string sitename="";
        public string path="";
    }

    public class SearchRegexEntry : BaseEntry
    {
        public bool caseinsensitive=false;
        public string regex="";
        public string desc = "";
        public List<BaseEntry> skiplist = new List<BaseEntry>();
        public List<BaseEntry> targetlist = new List<BaseEntry>();
    }

    public class SearchPathEntry : BaseEntry
    {
        public bool isdaydir=false;
        public int daysback = 0;
        public string path="";
        public List<BaseEntry> reglist = new List<BaseEntry>();
    }    
    #endregion


    #region ExcludeDirList
    public class CompleteExcludeDir : BaseEntry
    {
        public string dir="";
        /// <summary>
        /// Kept because XmlSerializer needs a parameterless constructor to create entries while
        /// loading; declaring the string overload alone would remove the implicit one.
        /// </summary>
        public CompleteExcludeDir()
        {
        }
		public CompleteExcludeDir(string _dir)
        {
            dir=_dir;
        }
    }

    public class DirListExcludeDir : BaseEntry
    {
        public string dir="";
        public DirListExcludeDir()
        {
            
        }

		public DirListExcludeDir(string _dir)
        {
            dir=_dir;
        }
    }

    public class ExcludeDir : BaseEntry
    {
        public bool showInfo=false;
        public bool showWarning=true;
        public bool showError=true;
		public int buffersize=4096;
        public List<BaseEntry> completeexdir = new List<BaseEntry>();
        public List<BaseEntry> dirlistexdirs = new List<BaseEntry>();

		public ExcludeDir()
		{
			
		}
		
		/// <summary>
		/// Either value of filllist seeds three complete-check exclusions and two dir-list
		/// exclusions. The parameterless constructor, used when loading, leaves both lists empty.
		/// </summary>
		public ExcludeDir(bool filllist)
		{
            completeexdir.Add(new CompleteExcludeDir("\\[IMDB\\].*"));
            completeexdir.Add(new CompleteExcludeDir("sample"));
            completeexdir.Add(new CompleteExcludeDir("NUKED.*"));

            dirlistexdirs.Add(new DirListExcludeDir("\\[IMDB\\].*"));
            dirlistexdirs.Add(new DirListExcludeDir("NUKED.*"));
		}
    }
    #endregion
    
    /// <summary>
    /// Not a BaseEntry; held in FtpEntry.relinfo, which is XmlIgnore, so these records are not
    /// saved with the site.
    /// </summary>
    public class ReleaseInfo
    {
        public int tries=0;
        public string name="";
        public bool complete=false;
        public bool isrequest=false;
        public bool found=false;    
    }
}
