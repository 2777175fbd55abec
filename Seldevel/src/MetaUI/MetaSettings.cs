using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Seldevel.Settings;

namespace MetaUI
{
	/// <summary>
	/// The editable settings of an object as a dynamic model: every public property that can be
	/// read and written, except those marked MetaSettingIgnore, becomes a MetaSetting. Made over a
	/// new object of a settings type, it is the meta description of that type.
	/// </summary>
	public class MetaSettings : DynamicObject, IMetaStuff
	{
		private readonly List<MetaSetting> settings;

		public MetaSettings(object source)
		{
			settings = Read(source);
		}

		private static List<MetaSetting> Read(object source)
		{
			var result = new List<MetaSetting>();
			foreach (PropertyInfo prop in source.GetType().GetProperties())
			{
				if (!prop.CanRead || !prop.CanWrite || prop.GetIndexParameters().Length > 0 || prop.IsDefined(typeof(MetaSettingIgnoreAttribute)))
					continue;
				object value = prop.GetValue(source);
				var setting = new MetaSetting(prop.Name, TypeOf(prop.PropertyType), value);
				if (value is SettingsBase)
					setting.Children.AddRange(Read(value));
				result.Add(setting);
			}
			return result;
		}

		private static MetaSettingType TypeOf(Type type)
		{
			if (type == typeof(TimeSpan))
				return MetaSettingType.Timespan;
			if (typeof(IList).IsAssignableFrom(type))
				return MetaSettingType.List;
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.String: return MetaSettingType.String;
				case TypeCode.Boolean: return MetaSettingType.Bool;
				case TypeCode.Int16: return MetaSettingType.Int16;
				case TypeCode.Int32: return MetaSettingType.Int32;
				case TypeCode.Int64: return MetaSettingType.Int64;
				case TypeCode.UInt16: return MetaSettingType.UInt16;
				case TypeCode.UInt32: return MetaSettingType.UInt32;
				case TypeCode.UInt64: return MetaSettingType.UInt64;
				case TypeCode.Single: return MetaSettingType.Float;
				case TypeCode.Double: return MetaSettingType.Double;
				case TypeCode.Decimal: return MetaSettingType.Decimal;
				case TypeCode.DateTime: return MetaSettingType.DateTime;
				case TypeCode.Byte: return MetaSettingType.Byte;
				default: return MetaSettingType.None;
			}
		}

		/// <summary>
		/// Looks the name up among the parent's children, or among the top-level settings when
		/// parent is null; null when there is no such setting.
		/// </summary>
		public MetaSetting GetSetting(string name, MetaSetting parent)
		{
			return (parent?.Children ?? settings).FirstOrDefault(s => s.Name == name);
		}

		public string Serialize(bool indented)
		{
			return ToJObject(settings).ToString(indented ? Formatting.Indented : Formatting.None);
		}

		private static JObject ToJObject(List<MetaSetting> list)
		{
			var obj = new JObject();
			foreach (MetaSetting setting in list)
				obj.Add(setting.Name, setting.Children.Count > 0 ? ToJObject(setting.Children) : (setting.Value == null ? JValue.CreateNull() : JToken.FromObject(setting.Value)));
			return obj;
		}

		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			MetaSetting setting = GetSetting(binder.Name, null);
			result = setting?.Value;
			return setting != null;
		}

		public override bool TrySetMember(SetMemberBinder binder, object value)
		{
			MetaSetting setting = GetSetting(binder.Name, null);
			if (setting != null)
				setting.Value = value;
			return setting != null;
		}
	}
}
