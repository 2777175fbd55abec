using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Seldevel.Controller;
using Seldevel.Licensing;

namespace Seldevel.Settings
{
	/// <summary>
	/// The settings of the program, kept in its data folder: one JSON file per kind of settings,
	/// named by its type. Get returns the held instance; Save stores it and writes its file.
	/// </summary>
	public class SettingStorage : Sessions.ISettingsStore
	{
		private readonly object sync = new object();
		private ServerSettings serverSettings;
		private ClientSettings clientSettings;
		private MagHubClientSettings magHubClientSettings;
		private List<ClientConfiguration> clientConfigurations;
		private string activeName;

		public SettingStorage(string dataFolder)
		{
			DataFolder = dataFolder;
			Directory.CreateDirectory(dataFolder);
			Reload();
		}

		public string DataFolder { get; }

		private string PathOf(Type type)
		{
			return Path.Combine(DataFolder, type.Name);
		}

		private string Read(Type type)
		{
			string path = PathOf(type);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		private void Write(Type type, string json)
		{
			lock (sync)
			{
				File.WriteAllText(PathOf(type), json);
			}
		}

		/// <summary>
		/// Reads every file again; a kind without a file gets its defaults.
		/// </summary>
		public void Reload()
		{
			string json = Read(typeof(ServerSettings));
			serverSettings = json == null ? new ServerSettings() : SettingsBase.Deserialize<ServerSettings>(json);
			json = Read(typeof(ClientSettings));
			clientSettings = json == null ? new ClientSettings() : SettingsBase.Deserialize<ClientSettings>(json);
			json = Read(typeof(MagHubClientSettings));
			magHubClientSettings = json == null ? new MagHubClientSettings() : JsonConvert.DeserializeObject<MagHubClientSettings>(json);
			json = Read(typeof(ClientConfiguration));
			clientConfigurations = json == null ? new List<ClientConfiguration>() : JsonConvert.DeserializeObject<List<ClientConfiguration>>(json);
		}

		public ServerSettings GetServerSettings()
		{
			return serverSettings;
		}

		public void SaveServerSettings(ServerSettings settings)
		{
			serverSettings = settings;
			Write(typeof(ServerSettings), settings.Serialize());
		}

		public ClientSettings GetClientSettings()
		{
			return clientSettings;
		}

		public void SaveClientSettings(ClientSettings settings)
		{
			clientSettings = settings;
			Write(typeof(ClientSettings), settings.Serialize());
		}

		/// <summary>
		/// The client side of the trace configuration; null when none is stored for it.
		/// </summary>
		public ClientConfiguration GetClientConfiguration(string configID)
		{
			return clientConfigurations.FirstOrDefault(c => c.ID == configID);
		}

		public MagHubClientSettings GetMagHubClientSettings()
		{
			return magHubClientSettings;
		}

		public void SaveMagHubClientSettings(MagHubClientSettings settings)
		{
			magHubClientSettings = settings;
			Write(typeof(MagHubClientSettings), JsonConvert.SerializeObject(settings));
		}

		/// <summary>
		/// The configuration with the ID or name; null or empty gives the one GetServerConfiguration()
		/// gives. An unknown one throws SettingsNotFoundException.
		/// </summary>
		public ServerConfiguration GetServerConfiguration(string name)
		{
			if (string.IsNullOrEmpty(name))
				return GetServerConfiguration();
			ServerConfiguration configuration = serverSettings.Configurations.FirstOrDefault(c => c.ID == name || c.Name == name);
			if (configuration == null)
				throw new SettingsNotFoundException(name);
			return configuration;
		}

		/// <summary>
		/// The active configuration, else the default one, else the first. With none stored, one with
		/// the default values is made and saved as the default.
		/// </summary>
		public ServerConfiguration GetServerConfiguration()
		{
			lock (sync)
			{
				ServerConfiguration configuration = serverSettings.Configurations.FirstOrDefault(c => c.ID == activeName || c.Name == activeName)
					?? serverSettings.Configurations.FirstOrDefault(c => c.ID == serverSettings.DefaultConfigID)
					?? serverSettings.Configurations.FirstOrDefault();
				if (configuration == null)
				{
					configuration = new ServerConfiguration { ID = Guid.NewGuid().ToString() };
					serverSettings.Configurations.Add(configuration);
					serverSettings.DefaultConfigID = configuration.ID;
					SaveServerSettings(serverSettings);
				}
				return configuration;
			}
		}

		public IBaseConfiguration[] GetConfigurations()
		{
			return serverSettings.Configurations.ToArray<IBaseConfiguration>();
		}

		public string GetActiveName()
		{
			return activeName;
		}

		public void SetActiveName(string name)
		{
			activeName = name;
		}

		/// <summary>
		/// The server settings as saved: only the values that differ from their defaults.
		/// </summary>
		public string Export()
		{
			return serverSettings.Serialize();
		}

		public void Import(string content)
		{
			SaveServerSettings(SettingsBase.Deserialize<ServerSettings>(content));
		}

		public LayoutInfo GetLayoutInfo(LicenseStatusMode mode)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The meta description of the settings type of that name: its settings with their defaults.
		/// An unknown name throws SettingsNotFoundException.
		/// </summary>
		public IMetaStuff GetMeta(string name)
		{
			return FindMeta(name) ?? throw new SettingsNotFoundException(name);
		}

		/// <summary>
		/// As GetMeta, null for an unknown name; the settings types of every loaded assembly count,
		/// a packet generator's among them.
		/// </summary>
		public IMetaStuff FindMeta(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type;
				try
				{
					type = assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(SettingsBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
				}
				catch (ReflectionTypeLoadException)
				{
					continue;
				}
				if (type != null)
					return new MetaUI.MetaSettings(Activator.CreateInstance(type));
			}
			return null;
		}
	}
}
