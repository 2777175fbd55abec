using System;
using System.IO;

namespace Utils
{
	public static class FileHelper
	{
		/// <summary>
		/// Deletes a file if it exists; with ignoreErrors a failure is swallowed instead of thrown.
		/// </summary>
		public static void Delete(string path, bool ignoreErrors)
		{
			try
			{
				if (File.Exists(path))
					File.Delete(path);
			}
			catch (Exception) when (ignoreErrors)
			{
			}
		}
	}
}
