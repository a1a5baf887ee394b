namespace netTools
{
	public class NetTools
	{
		/// <summary>
		/// Asked while waiting; true means stop waiting.
		/// </summary>
		public delegate bool ShouldQuit();
	}
}
