namespace b
{
	/// <summary>
	/// A licence key as read before it is checked with the licence server.
	/// </summary>
	public class ParsedLicenseKey
	{
	}
}
