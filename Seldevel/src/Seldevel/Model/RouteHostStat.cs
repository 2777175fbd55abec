using System;
using System.Collections.Generic;

namespace Seldevel.Model
{
	/// <summary>
	/// The statistics of one host, kept by column and by definition ID.
	/// </summary>
	public class RouteHostStat : IRouteHostStat
	{
		/// <summary>
		/// Keys are HostStatColumn objects or StatDefID values. One map holds both kinds, and
		/// ClearStats empties both.
		/// </summary>
		private readonly Dictionary<object, object> values = new Dictionary<object, object>();

		public T GetValue<T>(CloudSessions.HostStatColumn<T> columnType, T defaultValue = default(T))
		{
			return Read(columnType, defaultValue);
		}

		public T GetValue<T>(IHostStatDef columnType, T defaultValue = default(T))
		{
			return Read(columnType.StatDefID, defaultValue);
		}

		public void SetValue<T>(CloudSessions.HostStatColumn<T> columnType, T value)
		{
			values[columnType] = value;
		}

		public void SetValue(IHostStatDef columnType, object value)
		{
			values[columnType.StatDefID] = value;
		}

		public void ClearStats()
		{
			values.Clear();
		}

		private T Read<T>(object key, T defaultValue)
		{
			object value;
			// An absent or null value gives defaultValue. Any other value goes through
			// Convert.ChangeType, so a long stored by ID can be read back as an int.
			return values.TryGetValue(key, out value) && value != null ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
		}
	}
}
