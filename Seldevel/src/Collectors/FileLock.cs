using System;
using System.IO;
using System.Threading;

namespace Collectors
{
	/// <summary>
	/// A named lock that holds across processes: the holder keeps a file of that name in the temp
	/// folder open without sharing, so every other open fails until Release. It admits one holder.
	/// </summary>
	public class FileLock
	{
		private readonly string path;
		private FileStream holder;

		public FileLock(int initialCount, int maximumCount, string name)
		{
			path = Path.Combine(Path.GetTempPath(), string.Join("_", name.Split(Path.GetInvalidFileNameChars())));
		}

		/// <summary>
		/// Gives a lock on the name only when some process has created it before.
		/// </summary>
		public static bool TryOpen(string name, out FileLock fileLock)
		{
			fileLock = new FileLock(1, 1, name);
			if (File.Exists(fileLock.path))
				return true;
			fileLock = null;
			return false;
		}

		/// <summary>
		/// Waits at most the given milliseconds for the lock; false when another holder keeps it.
		/// </summary>
		public bool TryAcquire(int milliseconds)
		{
			DateTime deadline = DateTime.UtcNow.AddMilliseconds(milliseconds);
			while (true)
			{
				try
				{
					holder = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
					return true;
				}
				catch (IOException) when (DateTime.UtcNow < deadline)
				{
					Thread.Sleep(10);
				}
				catch (IOException)
				{
					return false;
				}
			}
		}

		public void Release()
		{
			Interlocked.Exchange(ref holder, null)?.Dispose();
		}
	}
}
