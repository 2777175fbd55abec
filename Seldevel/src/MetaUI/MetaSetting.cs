using System;
using System.Collections.Generic;

namespace MetaUI
{
	/// <summary>
	/// One editable setting: its name, its type and its value. A setting made from a nested
	/// settings object holds that object's settings as children.
	/// </summary>
	public class MetaSetting
	{
		private object value;

		public event SettingChangedHandler SettingChanged;

		public MetaSetting(string name, MetaSettingType type, object value)
		{
			Name = name;
			Type = type;
			this.value = value;
		}

		public string Name { get; }

		public MetaSettingType Type { get; }

		public List<MetaSetting> Children { get; } = new List<MetaSetting>();

		public object Value
		{
			get { return value; }
			set
			{
				this.value = value;
				SettingChanged?.Invoke(this);
			}
		}

		public T GetValue<T>()
		{
			if (value is T typed)
				return typed;
			return (T)Convert.ChangeType(value, typeof(T));
		}
	}
}
