/*
 * Settings objects mark the properties they persist with SettingAttribute, and SettingsBase
 * handles everything else by reflection over those properties. Its constructor fills each property
 * with its default. That default comes from the attribute for the running platform, or from a
 * replacement stored at run time in a static table shared by every instance of a type.
 * Serialization walks the same properties recursively and writes only values that differ from
 * those defaults. Deserializing therefore relies on the constructor to restore whatever was left
 * out before Initialize runs. ServerSettings is one such object: its constructor body runs after
 * the base constructor and replaces the null defaults with fresh nested objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Seldevel.Common;
using Seldevel.Settings.Server;

namespace Seldevel.Settings
{
	public class ServerSettings : SettingsBase
	{
        private string _defaultConfigId;
        private string _lastSquadGuid;
        private string _sentinelSquadGuid;
        private bool _disableOpenLastSquad;
        private string _databaseFolder;
        private List<ServerConfiguration> _configurations;
        private WebServerSettings _webServerSettings;
        private EmailSettings _emailSettings;
        private AdHocSettings _adHocSettings;
        private DynamicDnsSettings _dynamicDnsSettings;
        private CloudServerSettings _cloudServerSettings;
        private UpdateSettings _updateSettings;
        private int _flexStoragePeriod;
        private bool _autoPurge;
        private int _autoPurgePeriod;
        private int _numberOfPeriodsToKeep;
        private bool _flexMigrationEnabled;
        private string _customColumnNames;
        private bool _useLowerResolutionTimer;

        #region Settings

        [Setting]
        public string DefaultConfigID
        {
            get { return _defaultConfigId; }
            set { _defaultConfigId = value; }
        }

        [Setting]
        public string LastSquadGuid
        {
            get { return _lastSquadGuid; }
            set { _lastSquadGuid = value; }
        }
        [Setting]
        public string SentinelSquadGuid
        {
            get { return _sentinelSquadGuid; }
            set { _sentinelSquadGuid = value; }
        }

        /// <summary>
        /// The third argument turns copying off, so CopyFrom leaves this property unchanged;
        /// because the default is false, the property is written to JSON only when it is true.
        /// </summary>
        [Setting(false, ProductOS.NotSpecified, false)]
        public bool DisableOpenLastSquad
        {
            get { return _disableOpenLastSquad; }
            set { _disableOpenLastSquad = value; }
        }

        [Setting]
        public string DatabaseFolder
        {
            get { return _databaseFolder; }
            set { _databaseFolder = value; }
        }

        /// <summary>
        /// With no arguments the default is null, so the base constructor sets this to null before
        /// the constructor below assigns an empty list; a non-null list never equals that null
        /// default and is therefore always serialized.
        /// </summary>
        [Setting]
        public List<ServerConfiguration> Configurations
        {
            get { return _configurations; }
            set { _configurations = value; }
        }

        [Setting]
        public WebServerSettings WebServerSettings
        {
            get { return _webServerSettings; }
            set { _webServerSettings = value; }
        }

        [Setting]
        public EmailSettings EmailSettings
        {
            get { return _emailSettings; }
            set { _emailSettings = value; }
        }

        [Setting]
        public AdHocSettings AdHocSettings
        {
            get { return _adHocSettings; }
            set { _adHocSettings = value; }
        }

        [Setting]
        public DynamicDnsSettings DynamicDnsSettings
        {
            get { return _dynamicDnsSettings; }
            set { _dynamicDnsSettings = value; }
        }

        [Setting]
        public CloudServerSettings CloudServerSettings
        {
            get { return _cloudServerSettings; }
            set { _cloudServerSettings = value; }
        }

        [Setting]
        public UpdateSettings UpdateSettings
        {
            get { return _updateSettings; }
            set { _updateSettings = value; }
        }    

        /// <summary>
        /// This named-argument form uses the parameterless constructor; a stored 1 equals the
        /// default and is left out of the JSON, while 3 is written as "FlexStoragePeriod": 3.
        /// </summary>
        [Setting(DefaultValue = 1)]
        public int FlexStoragePeriod
        {
            get { return _flexStoragePeriod; }
            set { _flexStoragePeriod = value; }
        }    

        [Setting(DefaultValue = false)]
        public bool AutoPurge
        {
            get { return _autoPurge; }
            set { _autoPurge = value; }
        }     

        [Setting(DefaultValue = 1)]
        public int AutoPurgePeriod
        {
            get { return _autoPurgePeriod; }

            set { _autoPurgePeriod = value; }
        }

        [Setting(DefaultValue = 12)]
        public int NumberOfPeriodsToKeep
        {
            get { return _numberOfPeriodsToKeep; }
            set { _numberOfPeriodsToKeep = value; }
        }

        [Setting(DefaultValue = false)]
        public bool FlexMigrationEnabled
        {
            get { return _flexMigrationEnabled; }
            set { _flexMigrationEnabled = value; }
        }       

        [Setting(DefaultValue = "Notes, ")]
        public string CustomColumnNames
        {
            get { return _customColumnNames; }
            set { _customColumnNames = value; }
        }      

        [Setting(DefaultValue = false)]
        public bool UseLowerResolutionTimer
        {
            get { return _useLowerResolutionTimer; }
            set { _useLowerResolutionTimer = value; }
        }

        #endregion

        /// <summary>
        /// Runs after SettingsBase has already set every [Setting] property, so these assignments
        /// override the null defaults of the nested settings.
        /// </summary>
        public ServerSettings()
        {
            Configurations = new List<ServerConfiguration>();
            WebServerSettings = new WebServerSettings();
            EmailSettings = new EmailSettings();
            AdHocSettings = new AdHocSettings();
            DynamicDnsSettings = new DynamicDnsSettings();
            CloudServerSettings = new CloudServerSettings();
            UpdateSettings = new UpdateSettings();
        }

        /// <summary>
        /// Nothing to do after deserialization; the static Deserialize methods call this once the
        /// JSON has been applied.
        /// </summary>
        public override void Initialize()
        {
        }
    }

	/// <summary>
	/// Adds nothing itself, but the base class reflects over GetType(), so defaults changed by
	/// UpdatePropDefault on this type are kept apart from those of ServerSettings.
	/// </summary>
	public class WindowsServerSettings : ServerSettings
	{
        public WindowsServerSettings()
        {
        }
    }

    /// <summary>
    /// AllowMultiple lets one property carry a platform-neutral default plus one for each platform;
    /// GetPropertyDefault chooses among them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class SettingAttribute : Attribute
    {
        public object DefaultValue;
        public ProductOS Platform;
        public bool CanCopy = true;

        public SettingAttribute(
        	object defaultValue,
        	ProductOS platform = ProductOS.NotSpecified,
        	bool canCopy = true)
        {
            this.DefaultValue = defaultValue;
            this.Platform = platform;
            this.CanCopy = canCopy;
        }

        /// <summary>
        /// Builds typed defaults from text. TimeSpan and DateTime are parsed exactly, using the
        /// format from SettingValueFormat and the invariant culture. A List&lt;string&gt; is split
        /// on commas without trimming, so "a, b" gives "a" and " b". Any other type keeps the
        /// string, which the SettingsBase constructor then passes through Convert.ChangeType.
        /// </summary>
        public SettingAttribute(Type type, string defaultValue)
        {
            if (type == typeof(TimeSpan))
                DefaultValue = TimeSpan.ParseExact(defaultValue, Resources2.ErrorMessages.SettingValueFormat(), CultureInfo.InvariantCulture);
            else if (type == typeof(DateTime))
            	DefaultValue = DateTime.ParseExact(defaultValue, Resources2.ErrorMessages.SettingValueFormat(), CultureInfo.InvariantCulture);
            else if (type == typeof(List<string>))
                DefaultValue = new List<string>(defaultValue.Split(','));
            else
                DefaultValue = defaultValue;
        }

        /// <summary>
        /// Used when only named fields are given, as in [Setting(DefaultValue = 1)]; CanCopy stays
        /// true from its initializer.
        /// </summary>
        public SettingAttribute()
        {
        }
    }

    public abstract class SettingsBase
    {
        /// <summary>
        /// Replacement defaults keyed by the type a property was reflected from plus the property
        /// name; static, so shared by every instance and guarded by locking the dictionary itself.
        /// </summary>
        private static readonly Dictionary<(Type, string), object> changedDefaults = new Dictionary<(Type, string), object>();

        public SettingsBase()
        {
            // Runs before any derived constructor body and assigns every [Setting] property, even
            // when its default is null.
            foreach (PropertyInfo prop in this.GetType().GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(SettingAttribute))))
            {
                object defaultObj = this.GetPropertyDefault(prop);
                // Bridges defaults stored as another type: DefaultValue = 1 on a double property
                // is a boxed int and becomes 1.0; a value with no conversion makes ChangeType
                // throw.
                if (defaultObj != null && defaultObj.GetType() != prop.PropertyType)
                {
                    defaultObj = Convert.ChangeType(defaultObj, prop.PropertyType);
                }

                // Reflection stores the type's zero value when a null default is set on a
                // value-type property.
                prop.SetValue(this, defaultObj);
            }
        }

        /// <summary>
        /// A default changed with UpdatePropDefault wins; then a default for the current platform
        /// wins at once; otherwise the last platform-neutral default seen is used, and null when
        /// there is none.
        /// </summary>
        private object GetPropertyDefault(PropertyInfo property)
        {
            object returnObj = null;
            lock (changedDefaults)
            {
                // Checked first, so a replaced default, even a null one, overrides every
                // attribute.
                if (changedDefaults.TryGetValue((property.ReflectedType, property.Name), out returnObj))
                    return returnObj;
            }
            object[] attributes = property.GetCustomAttributes(typeof(SettingAttribute), false);
            foreach (SettingAttribute attr in attributes)
            {
                if (attr.Platform == ProductOS.NotSpecified)
                {
                    returnObj = attr.DefaultValue;
                    continue;
                }

                if (attr.Platform == Collectors.PlatformProvider.GetCurrent().GetProductOS())
                {
                    returnObj = attr.DefaultValue;
                    return returnObj;
                }
            }

            return returnObj;
        }

        /// <summary>
        /// Changes the property's default for every later read on this settings type, because the
        /// changed value is what later default lookups see, whatever its Setting attributes say.
        /// </summary>
        protected void UpdatePropDefault(string propName, object defaultValue)
        {
            // GetProperty searches the runtime type, so the key matches only what this type's
            // constructor and serializer look up; a name that is not a public property leaves prop
            // null and the next line throws. Current values are not touched; only later
            // constructions and serializations use the new default.
            PropertyInfo prop = this.GetType().GetProperty(propName);
            lock (changedDefaults)
                changedDefaults[(prop.ReflectedType, prop.Name)] = defaultValue;
        }

        public virtual void Initialize() { }

        public virtual void OnSerializing() { }
        public virtual void OnSerialized() { }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this.SerializeAsJObject(), Formatting.Indented);
        }

        public JObject SerializeAsJObject()
        {
            JObject obj = new JObject();
            // Starts the recursive walk at the object's runtime type.
            this.LoadJObject(this.GetType(), this, obj);
            return obj;
        }

        private bool IsPrimitive(Type type)
        {
            // These types become a single JSON value; besides the CLR primitives this includes
            // decimal, string, TimeSpan, DateTime and enums.
            return type.GetTypeInfo().IsPrimitive || type == typeof(decimal) || type == typeof(string) || type == typeof(TimeSpan) || type == typeof(DateTime) || type.GetTypeInfo().IsEnum;
        }

        private static bool IsList(Type type, object value)
        {
            // Needs both a generic declared type and a live IList, so a null value never counts as
            // a list.
            return type.GetTypeInfo().IsGenericType && value is IList;
        }

        private void LoadJObject(Type type, object value, JObject parent)
        {
            // The runtime type replaces the declared one, so properties added by a derived nested
            // settings class are written too.
            if (value != null)
                type = value.GetType();

            // Hooks fire for the root and for each nested SettingsBase: OnSerializing, then its
            // properties, then OnSerialized.
            if (value != null && value is SettingsBase)
                ((SettingsBase)value).OnSerializing();

            foreach (PropertyInfo prop in type.GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(SettingAttribute))))
            {
                object defaultValue = GetPropertyDefault(prop);
                object propValue = prop.GetValue(value);
                // Values equal to their default are skipped, which keeps the JSON small and leaves
                // the constructor to restore them on load.
                if (object.Equals(defaultValue, propValue))
                    continue;

                if (IsPrimitive(prop.PropertyType))
                {
                    parent.Add(prop.Name, new JValue(propValue));
                }
                else if (IsList(prop.PropertyType, propValue))
                {
                    // Each element becomes its own object, holding only that element's non-default
                    // [Setting] properties.
                    JArray arr = new JArray();
                    IEnumerator enumerator = ((IEnumerable)propValue).GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        JObject obj = new JObject();
                        LoadJObject(enumerator.Current.GetType(), enumerator.Current, obj);
                        arr.Add(obj);
                    }

                    parent.Add(prop.Name, arr);
                }
                else if (propValue is JObject)
                {
                    // A raw JObject setting is inserted without walking its contents.
                    parent.Add(prop.Name, (JObject)propValue);
                }
                else if (propValue is ExpandoObject)
                {
                    // Json.NET converts every ExpandoObject member; SettingAttribute does not
                    // filter them.
                    JObject obj = JObject.FromObject(propValue);
                    parent.Add(prop.Name, obj);
                }
                else
                {
                    // Other objects recurse under the same skip-default rule; the result is an
                    // empty object when all their settings are defaults.
                    JObject obj = new JObject();
                    LoadJObject(prop.PropertyType, propValue, obj);
                    parent.Add(prop.Name, obj);
                }
            }

            if (value != null && value is SettingsBase)
                ((SettingsBase)value).OnSerialized();
        }

        public virtual void CopyFrom(SettingsBase copyFrom)
        {
            // Requires the exact same runtime type, so a ServerSettings cannot be copied into a
            // WindowsServerSettings or the reverse.
            if (copyFrom.GetType() != this.GetType())
                throw new Exception(Resources2.ErrorMessages.SettingsTypeMismatch());

            foreach (PropertyInfo prop in this.GetType().GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(SettingAttribute))))
            {
                // Only the first SettingAttribute on a property decides whether that property is
                // copied.
                SettingAttribute attrib = (SettingAttribute)prop.GetCustomAttributes(typeof(SettingAttribute), false).FirstOrDefault();
                // Values are assigned by reference, so the two instances end up sharing their
                // nested settings objects and lists rather than cloning them.
                if (attrib.CanCopy)
                    prop.SetValue(this, prop.GetValue(copyFrom));
            }
        }

        public static T Deserialize<T>(string json) where T : SettingsBase
        {
            // Json.NET creates the object through its public parameterless constructor, so
            // defaults are in place before the JSON overwrites the members it contains; Initialize
            // runs last.
            T obj = JsonConvert.DeserializeObject<T>(json);
            obj.Initialize();
            return obj;
        }

        public static T Deserialize<T>(JObject json) where T : SettingsBase
        {
            T obj = json.ToObject<T>();
            obj.Initialize();
            return obj;
        }

        public static object Deserialize(JObject json, Type type)
        {
            // The type is chosen at run time and must derive from SettingsBase, because Initialize
            // is called on the result.
            object obj = json.ToObject(type);
            (obj as SettingsBase).Initialize();
            return obj;
        }

        public static object Deserialize(string json, Type type)
        {
            object obj = JsonConvert.DeserializeObject(json, type);
            (obj as SettingsBase).Initialize();
            return obj;
        }

        public static void DeserializeInto(string json, object intoObject)
        {
            // Overwrites members of an existing object from the JSON and, unlike the Deserialize
            // methods, does not call Initialize.
            JsonConvert.PopulateObject(json, intoObject);
        }
    }

    /// <summary>
    /// Internal exception with the conventional empty, message, and message-plus-inner
    /// constructors.
    /// </summary>
    class SettingsNotFoundException : Exception
    {
        public SettingsNotFoundException()
        {
        }

        public SettingsNotFoundException(string message)
            : base(message)
        {
        }

        public SettingsNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
