using System.Collections.Generic;

namespace socks5
{
	public class Socks5
	{
		/// <summary>
		/// A socks5 user: login, ident and the ip patterns (regular expressions) it may come from.
		/// </summary>
		public class UserEntry
		{
			public string username = "";
			public string userpass = "";
			public string userident = "";
			public List<string> iprangelist = new List<string>();
		}
	}
}
