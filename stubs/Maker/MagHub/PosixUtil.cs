// Stand-in for PosixUtil of the maker's MagHub library: the POSIX wait() call and its status macros.
using System.Runtime.InteropServices;

namespace MagHub
{
	public static class PosixUtil
	{
		[DllImport("libc", SetLastError = true)]
		public static extern int wait(out int status);

		public static int WEXITSTATUS(int status)
		{
			return (status >> 8) & 0xff;
		}

		public static bool WIFEXITED(int status)
		{
			return (status & 0x7f) == 0;
		}
	}
}
