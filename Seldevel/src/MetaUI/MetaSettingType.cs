namespace MetaUI
{
	/// <summary>
	/// A <see cref="MetaSetting"/>'s type.
	/// </summary>
	public enum MetaSettingType
	{
        /// <summary>
        /// A meta setting type was not specified.
        /// </summary>
        None = 0,
		/// <summary>
		/// A item type, where the value is <see cref="string"/>.
		/// </summary>
		String,
		/// <summary>
		/// A item type, where the value is <see cref="bool"/>.
		/// </summary>
		Bool,
		/// <summary>
		/// A item type, where the value is <see cref="Int16"/>.
		/// </summary>
		Int16,
		/// <summary>
		/// A item type, where the value is <see cref="Int32"/>.
		/// </summary>
		Int32,
		/// <summary>
		/// A item type, where the value is <see cref="Int64"/>.
		/// </summary>
		Int64,
		/// <summary>
		/// A item type, where the value is <see cref="UInt16"/>.
		/// </summary>
		UInt16,
		/// <summary>
		/// A item type, where the value is <see cref="UInt32"/>.
		/// </summary>
		UInt32,
		/// <summary>
		/// A item type, where the value is <see cref="UInt64"/>.
		/// </summary>
		UInt64,
		/// <summary>
		/// A item type, where the value is <see cref="float"/>.
		/// </summary>
		Float,
		/// <summary>
		/// A item type, where the value is <see cref="double"/>.
		/// </summary>
		Double,
		/// <summary>
		/// A item type, where the value is <see cref="decimal"/>.
		/// </summary>
		Decimal,
		/// <summary>
		/// A item type, where the value is <see cref="System.DateTime"/>.
		/// </summary>
		DateTime,
		/// <summary>
		/// A item type, where the value is <see cref="System.TimeSpan"/>.
		/// </summary>
		Timespan,
		/// <summary>
		/// A item type, where the value is <see cref="IList"/>
		/// </summary>
		List,
		/// <summary>
		/// A item type, where the value is <see cref="Byte"/>
		/// </summary>
		Byte
	}
}
