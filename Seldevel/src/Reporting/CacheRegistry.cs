using System;
using System.Collections.Generic;
using System.Threading;

namespace Reporting
{
	/// <summary>
	/// Holds the expiring caches and frees their expired entries once a minute, so an entry
	/// nobody asks for again does not stay in memory. Caches are held weakly.
	/// </summary>
	public class CacheRegistry
	{
		internal interface IExpiring
		{
			void RemoveExpired();
		}

		private static readonly CacheRegistry instance = new CacheRegistry();
		private readonly List<WeakReference<IExpiring>> caches = new List<WeakReference<IExpiring>>();
		private readonly Timer timer;

		private CacheRegistry()
		{
			timer = new Timer(_ => RemoveExpired(), null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
		}

		public static CacheRegistry GetInstance()
		{
			return instance;
		}

		internal void Register(IExpiring cache)
		{
			lock (caches)
				caches.Add(new WeakReference<IExpiring>(cache));
		}

		private void RemoveExpired()
		{
			lock (caches)
			{
				caches.RemoveAll(reference =>
				{
					IExpiring cache;
					if (!reference.TryGetTarget(out cache))
						return true;
					cache.RemoveExpired();
					return false;
				});
			}
		}
	}
}
