namespace A
{
	/// <summary>
	/// Options of the HTML parser behind an HTML view.
	/// </summary>
	public class ParserOptions
	{
	}
}
