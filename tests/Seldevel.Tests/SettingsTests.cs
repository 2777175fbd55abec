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

            JObject json = JObject.Parse(settings.Serialize());
            Assert.True((bool)json["AutoPurge"]);
            Assert.Null(json["NumberOfPeriodsToKeep"]);
            Assert.Null(json["WebServerSettings"]["SecurePort"]);

            var loaded = SettingsBase.Deserialize<ServerSettings>(settings.Serialize());
            Assert.True(loaded.AutoPurge);
            Assert.Equal(9000, loaded.WebServerSettings.Port);
            Assert.Equal(12, loaded.NumberOfPeriodsToKeep);
        }

        [Fact]
        public void CopyFromTakesTheSourceValuesAndRefusesAnotherType()
        {
            var source = new ServerSettings { AutoPurge = true };
            var target = new ServerSettings();

            target.CopyFrom(source);

            Assert.True(target.AutoPurge);
            Assert.ThrowsAny<Exception>(() => target.CopyFrom(new WindowsServerSettings()));
        }
    }
}
