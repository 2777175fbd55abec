using System;
using System.Collections.Generic;
using Utils;

namespace Reporting
{
	/// <summary>
	/// A cache whose entries are dropped once they are older than the lifetime given.
	/// </summary>
	public class ExpiringCache<TKey, TValue> : CacheRegistry.IExpiring
	{
		private readonly Dictionary<TKey, (TValue Value, DateTime Stored)> entries = new Dictionary<TKey, (TValue, DateTime)>();
		private readonly TimeSpan lifetime;

		public ExpiringCache(TimeSpan lifetime)
		{
			this.lifetime = lifetime;
		}

		/// <summary>
		/// For a held, unexpired entry, update decides the value (the same entry or a new one);
		/// otherwise add makes it. A new or changed value starts a new lifetime.
		/// </summary>
		public TValue GetOrUpdate(TKey key, Func<TKey, TValue> add, Func<TKey, TValue, TValue> update)
		{
			lock (entries)
			{
				(TValue Value, DateTime Stored) entry;
				TValue value;
				if (entries.TryGetValue(key, out entry) && Clock.UtcNow - entry.Stored < lifetime)
				{
					value = update(key, entry.Value);
					if (!EqualityComparer<TValue>.Default.Equals(value, entry.Value))
						entries[key] = (value, Clock.UtcNow);
				}
				else
				{
					value = add(key);
					entries[key] = (value, Clock.UtcNow);
				}
				return value;
			}
		}

		public void Clear()
		{
			lock (entries)
				entries.Clear();
		}

		void CacheRegistry.IExpiring.RemoveExpired()
		{
			lock (entries)
			{
				List<TKey> expired = new List<TKey>();
				foreach (KeyValuePair<TKey, (TValue Value, DateTime Stored)> entry in entries)
				{
					if (Clock.UtcNow - entry.Value.Stored >= lifetime)
						expired.Add(entry.Key);
				}
				foreach (TKey key in expired)
					entries.Remove(key);
			}
		}
	}
}
