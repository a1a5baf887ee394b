namespace BaseList
{
	/// <summary>
	/// Base of every list entry. The XML serializer rebuilds entries through the public
	/// parameterless constructor.
	/// </summary>
	public class BaseEntry
	{
		public BaseEntry()
		{
		}
	}
}
