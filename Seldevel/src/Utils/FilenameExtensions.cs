using System.IO;

namespace Utils
{
	public static class FilenameExtensions
	{
		/// <summary>
		/// The text with each character a file name cannot hold replaced.
		/// </summary>
		public static string SafeFilename(this string name, char replacement)
		{
			char[] chars = name.ToCharArray();
			char[] invalid = Path.GetInvalidFileNameChars();
			for (int i = 0; i < chars.Length; i++)
			{
				if (System.Array.IndexOf(invalid, chars[i]) >= 0)
					chars[i] = replacement;
			}
			return new string(chars);
		}
	}
}
