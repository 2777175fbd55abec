using System.Diagnostics;

namespace Utils
{
	public static class DebugLog
	{
		public static void Write(string message)
		{
			// Debug.WriteLine is conditional, so without DEBUG defined this writes nothing.
			Debug.WriteLine(message);
		}
	}
}
