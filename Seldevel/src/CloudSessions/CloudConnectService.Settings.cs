using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using MetaUI;
using Seldevel.PacketGenerator;
using Seldevel.Settings;

namespace CloudSessions {
    /// <summary>
    /// Settings and trace configurations, through the settings store.
    /// </summary>
    public partial class CloudConnectService {
        /// <summary>
        /// The settings of the type of that name as a meta description; an unknown type throws.
        /// </summary>
        public IMetaStuff GetSettingMetaUI(string metaUIType) {
            return Core.GetMeta(metaUIType);
        }

        /// <summary>
        /// The settings of the packet generator's type; null when it has none.
        /// </summary>
        public IMetaStuff GetPacketTypeMeta(string genName) {
            return Core.FindMeta(PacketTypeKind.SettingsTypeOf(genName)?.Name ?? genName);
        }

        /// <summary>
        /// A new trace configuration to edit, not stored until it is saved.
        /// </summary>
        public MetaSettings GetNewServerConfig() {
            return new MetaSettings(new ServerConfiguration { ID = Guid.NewGuid().ToString() });
        }

        /// <summary>
        /// Stores the edited trace configuration under its ID, a new one when no configuration has
        /// it; the collectors tracing with it take it on their next round.
        /// </summary>
        public void SaveMetaSettings(MetaSettings settings) {
            ServerSettings server = Core.GetServerSettings();
            string configID = settings.GetSetting(nameof(ServerConfiguration.ID), null)?.Value as string;
            ServerConfiguration configuration = server.Configurations.FirstOrDefault(c => c.ID == configID);
            if (configuration == null) {
                configuration = new ServerConfiguration();
                server.Configurations.Add(configuration);
            }
            SettingsBase.DeserializeInto(settings.Serialize(false), configuration);
            Core.SaveServerSettings(server);
            settingsChanged?.Invoke(new SettingsChangedArgs { ConfigID = configuration.ID });
        }

        public IBaseConfiguration[] GetConfigurations() {
            return Core.GetConfigurations();
        }

        /// <summary>
        /// Null for an unknown ID.
        /// </summary>
        public IBaseConfiguration GetConfiguration(string configID) {
            return Core.GetConfigurations().FirstOrDefault(c => c.ID == configID);
        }

        /// <summary>
        /// The default configuration; the first use makes one.
        /// </summary>
        public string GetDefaultConfigID() {
            string configID = Core.GetServerSettings().DefaultConfigID;
            return string.IsNullOrEmpty(configID) ? Core.GetServerConfiguration().ID : configID;
        }

        /// <summary>
        /// The ping pacing.
        /// </summary>
        public TimeSpan GetDefaultTraceInterval() {
            return TimeSpan.FromMilliseconds(PingIntervalMs);
        }

        /// <summary>
        /// The protocols the instrument sends, each named as a ping type ID names it.
        /// </summary>
        public List<IPacketGenInfo> PacketGenerators() {
            var generators = new List<IPacketGenInfo>();
            foreach (GenericPacketType type in Enum.GetValues(typeof(GenericPacketType))) {
                if (type == GenericPacketType.Unsupported)
                    continue;
                string name = typeof(GenericPacketType).GetField(type.ToString()).GetCustomAttribute<DisplayAttribute>().Name;
                generators.Add(new PacketGenInfo { ID = name, Name = name, GenericPacketType = type });
            }
            return generators;
        }

        /// <summary>
        /// This machine's network interfaces; the ID is what a configuration's NetworkInterface holds.
        /// </summary>
        public List<INetworkInterfaceData> NetworkInterfaces() {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => (INetworkInterfaceData)new NetworkInterfaceData { ID = n.Id, DisplayName = n.Name }).ToList();
        }
    }
}
