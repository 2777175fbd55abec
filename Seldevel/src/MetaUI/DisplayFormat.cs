namespace MetaUI
{
	/// <summary>
	/// Defines how a value should be displayed in the UI. Currently used only for 
	/// timespan values, but additional values may be added in the future.
	/// Applies only to the clients UI.
	/// </summary>
	public enum DisplayFormat
	{
		/// <summary>
		/// No special display format specified, normal client handling applies.
		/// </summary>
		NotSpecified,

		/// <summary>
		/// The timespan is to be displayed as a raw number of milliseconds.
		/// </summary>
		Milliseconds,

		/// <summary>
		/// The timespan is to be displayed as a time of day (only supported for timespans 
		/// under 24-hours).
		/// </summary>
		DisplayTime
	}
}
