namespace MetaUI
{
	/// <summary>
	/// Defines the default behavior for <see cref="MetaSettingCollection"/> instances
	/// when analyzing an object.
	/// </summary>
	public enum MemberInclusion
	{
		/// <summary>
		/// Ignore public members by default. Only members marked with the 
		/// <see cref="MetaPropertyAttribute"/> will be included when inspected.
		/// </summary>
		OptIn,

		/// <summary>
		/// Inspect all public members by default unless they are marked with the 
		/// <see cref="IgnoreMetaPropertyAttribute"/>.
		/// </summary>
		OptOut
	}
}
