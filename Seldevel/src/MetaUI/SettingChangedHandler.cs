namespace MetaUI
{
	/// <summary>
	/// Represents the method that will handle the <see cref="MetaSetting.SettingChanged"/> event.
	/// </summary>
	public delegate void SettingChangedHandler( MetaSetting setting );
}
