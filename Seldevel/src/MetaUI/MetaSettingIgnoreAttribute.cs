using System;

namespace MetaUI
{
	/// <summary>
	/// Leaves a property out of the meta settings built from its object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MetaSettingIgnoreAttribute : Attribute
	{
	}
}
