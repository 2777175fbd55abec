using System;
using MetaUI;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Settings;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The settings screen's model: the active trace configuration as editable settings
    /// (Settings) and as its stored form (TraitTree). Load reads them.
    /// </summary>
    public class SettingsViewModel
    {
        private readonly Func<ILicense> _license;
        private readonly IPingServer _pingServer;
        private readonly SettingStorage _storage;

        public SettingsViewModel(Func<ILicense> license, IPingServer pingServer, SettingStorage storage)
        {
            _license = license;
            _pingServer = pingServer;
            _storage = storage;
        }

        public MetaSettings Settings { get; private set; }

        public SettingsBase TraitTree { get; private set; }

        public void Load()
        {
            ServerConfiguration configuration = _storage.GetServerConfiguration();
            TraitTree = configuration;
            Settings = new MetaSettings(configuration);
        }

        public string GetPingType()
        {
            return _storage.GetServerConfiguration().Engine.PingTypeID;
        }
    }
}
