using System;
using Newtonsoft.Json.Linq;
using Seldevel.Settings;
using Xunit;

namespace Seldevel.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void NewSettingsHoldTheirDeclaredDefaults()
        {
            var settings = new ServerSettings();

            // The ports are checked only for differing.
            Assert.Equal(12, settings.NumberOfPeriodsToKeep);
            Assert.Equal("Notes, ", settings.CustomColumnNames);
            // The web server refuses to start when both ports are the same.
            Assert.NotEqual(settings.WebServerSettings.Port, settings.WebServerSettings.SecurePort);
        }

        [Fact]
        public void SerializeWritesOnlyChangedValuesAndDeserializeRestoresThem()
        {
            var settings = new ServerSettings { AutoPurge = true };
            settings.WebServerSettings.Port = 9000;

            // Only values that differ from their defaults are written, including inside nested
            // settings. Deserialize fills the rest with defaults.
            JObject json = JObject.Parse(settings.Serialize());
            Assert.True((bool)json["AutoPurge"]);
            Assert.Null(json["NumberOfPeriodsToKeep"]);
            Assert.Null(json["WebServerSettings"]["SecurePort"]);

            var loaded = SettingsBase.Deserialize<ServerSettings>(settings.Serialize());
            Assert.True(loaded.AutoPurge);
            Assert.Equal(9000, loaded.WebServerSettings.Port);
            Assert.Equal(12, loaded.NumberOfPeriodsToKeep);
        }

        private class ShortKeepSettings : ServerSettings
        {
            public ShortKeepSettings()
            {
                // The changed default applies to this type only; a plain ServerSettings keeps 12.
                // Values equal to the changed default are left out when saving.
                UpdatePropDefault(nameof(NumberOfPeriodsToKeep), 6);
                UpdatePropDefault(nameof(Tries), 3);
            }

            [Setting(1), Setting(2)]
            public int Tries { get; set; }
        }

        [Fact]
        public void ChangedDefaultIsWhatLaterInstancesAndSavingUse()
        {
            var settings = new ShortKeepSettings { NumberOfPeriodsToKeep = 6, Tries = 3 };

            JObject json = JObject.Parse(settings.Serialize());
            Assert.Null(json["NumberOfPeriodsToKeep"]);
            Assert.Null(json["Tries"]);
            Assert.Equal(6, new ShortKeepSettings().NumberOfPeriodsToKeep);
            Assert.Equal(12, new ServerSettings().NumberOfPeriodsToKeep);
        }

        [Fact]
        public void CopyFromTakesTheSourceValuesAndRefusesAnotherType()
        {
            var source = new ServerSettings { AutoPurge = true, DisableOpenLastSquad = true };
            var target = new ServerSettings();

            // AutoPurge is copied but DisableOpenLastSquad is not. Copying from another settings
            // type throws.
            target.CopyFrom(source);

            Assert.True(target.AutoPurge);
            Assert.False(target.DisableOpenLastSquad);
            Assert.ThrowsAny<Exception>(() => target.CopyFrom(new WindowsServerSettings()));
        }
    }
}
