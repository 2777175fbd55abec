using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Collectors;
using Reporting;
using Seldevel.Alerts;
using Seldevel.Alerts.Actions;
using Seldevel.Licensing;
using Xunit;

namespace Seldevel.Tests
{
    public class LicenceTests
    {
        [Fact]
        public async Task ARefusedKeyIsNotAppliedAndTheInstallStaysFree()
        {
            var service = new LicenseService();
            ILicense unlicensed = service.GetCurrent();

            // The refused key still yields a license object, and applying it changes nothing: the
            // current license stays the same instance and free.
            ILicense license = await service.ValidateLicenseKey("KEY", "user", null, null);
            license.Apply(LicenseStatusMode.Professional);

            Assert.Same(unlicensed, service.GetCurrent());
            Assert.True(service.GetCurrent().IsFreeMode());
        }

        [Fact]
        public void AnUnlicensedInstallCannotRunInAPaidMode()
        {
            var service = new LicenseService();

            // Without a license the effective mode stays Free whatever mode is asked for.
            Assert.Equal(LicenseStatusMode.Free, service.ChangeEffectiveMode(LicenseStatusMode.Professional).Status);
            Assert.False(service.GetCurrent().IsCloudConnectEnabled());
        }

        [Fact]
        public void AFailingConditionFiresItsTrayActionOnceAndLogsEachReport()
        {
            var alerts = new AlertSystem(new AlertStore(null, null), null);
            var popups = new List<string>();
            alerts.TrayNotificationHandler = (title, message, red) => popups.Add(message);
            // {{AlertName}} is replaced by the alert's Name.
            var tray = new TrayNotification { Alert = new Alert { ID = 3, Name = "Gateway" }, PopupMessageTemplate = "{{AlertName}} failed" };
            var condition = new AlertCondition();
            var hop = new HopRequest("c1", 5, DateTime.UtcNow);

            alerts.OnAlertTriggered(tray.Alert, tray, condition, new AlertContext { SessionID = "s1" }, false, hop);
            // The same condition fails twice. Only the change to failing shows a popup, but both
            // reports are logged, the second as FailUnchanged.
            alerts.OnAlertTriggered(tray.Alert, tray, condition, new AlertContext { SessionID = "s1" }, false, hop);

            Assert.Equal(new[] { "Gateway failed" }, popups);
            Assert.Equal(new[] { ConditionTriggeredState.FailChanged, ConditionTriggeredState.FailUnchanged }, alerts.GetAlertLogEntries().Select(e => e.ConditionState));
        }
    }
}
