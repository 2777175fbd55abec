namespace b
{
	/// <summary>
	/// A licence key as read before it is checked with the licence server.
	/// </summary>
	public class ParsedLicenseKey
	{
		/// <summary>
		/// Whether the key asks for the licence server's message. A key's form is known only to the
		/// licence server, so nothing read here asks for it.
		/// </summary>
		public bool e()
		{
			return false;
		}
	}
}
