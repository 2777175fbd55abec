/*
 * Reacts to alert condition transitions by turning a tray icon red or back and by popping up a
 * message rendered from a template, both through delegates the host assigns. PerformAction acts
 * only when the state actually changes: a Failing transition reddens the icon and sends the popup,
 * and a Healthy transition restores the icon. The shared _hasRegisteredRedIcon flag lets
 * PerformStop restore an icon left red. Both delegates are called without a null check, so they
 * must be set before any action, test or stop runs.
 */
namespace Seldevel.Alerts.Actions
{
    using Newtonsoft.Json.Linq;
    using Reporting;
    using Seldevel.Alerts.Actions;
    using Seldevel.Common;
    using Seldevel.Model;
    using Seldevel.RuntimeInterface;
    using Seldevel.Settings;

    public class TrayNotification : AlertAction
    {
        public delegate void PerformTrayNotificationDelegate(string title, string message, bool showRedIcon);

        public delegate void PerformTrayIconChangeDelegate(bool makeRed);

        private bool _changeIconRed;
        private bool _shouldPopupMessage;
        private string _popupMessageTemplate;
        private PerformTrayNotificationDelegate _performTrayNotification;
        private PerformTrayIconChangeDelegate _performTrayIconChange;
        /// <summary>
        /// True from a failing transition that reddened the icon until the next healthy transition,
        /// so PerformStop knows whether a reset is needed.
        /// </summary>
        private bool _hasRegisteredRedIcon;

        public override string TypeID => Resources2.ErrorMessages.TypeID();

        public override string TypeName => Resources2.ErrorMessages.TypeName();

        public override bool ClientSide => true;

        [Setting("true", ProductOS.NotSpecified, true)]
        public bool ChangeIconRed
        {
            get { return _changeIconRed; }
            set { _changeIconRed = value; }
        }

        [Setting("true", ProductOS.NotSpecified, true)]
        public bool ShouldPopupMessage
        {
            get { return _shouldPopupMessage; }
            set { _shouldPopupMessage = value; }
        }

        [Setting("Alert on {{Host.PreferredName}}", ProductOS.NotSpecified, true)]
        public string PopupMessageTemplate
        {
            get { return _popupMessageTemplate; }
            set { _popupMessageTemplate = value; }
        }

        [MetaUI.MetaSettingIgnore]
        public PerformTrayNotificationDelegate PerformTrayNotification
        {
            get { return _performTrayNotification; }
            set { _performTrayNotification = value; }
        }

        [MetaUI.MetaSettingIgnore]
        public PerformTrayIconChangeDelegate PerformTrayIconChange
        {
            get { return _performTrayIconChange; }
            set { _performTrayIconChange = value; }
        }

        public TrayNotification()
        {
            StateTrigger = ConditionStateTrigger.AlwaysNotifyAction;
        }


        public override void PerformAction(ConditionState state, bool didChange, ITraceEventArgs traceEventArgs)
        {
            // Repeated reports of the same state arrive with didChange false and do nothing, so
            // the icon and popup fire once per transition.
            if ((state == ConditionState.Failing) && didChange)
            {
                if (ChangeIconRed)
                {
                    // Set before the delegate call so that stopping while the alert still fails
                    // restores the icon.
                    _hasRegisteredRedIcon = true;
                    this.PerformTrayIconChange(true);
                }

                if (ShouldPopupMessage)
                {
                    var message = this.CreateAlertMessage();
                    var title = Resources2.ErrorMessages.NotificationTitle() + this.Alert.Name;
                    // ChangeIconRed is passed as showRedIcon, so the popup's icon matches the tray
                    // icon setting.
                    SendTrayNotification(title, message, ChangeIconRed);
                }
            }
            else if ((state == ConditionState.Healthy) && didChange)
            {
                // Recovery restores the icon but sends no popup.
                if (ChangeIconRed)
                {
                    _hasRegisteredRedIcon = false;
                    this.PerformTrayIconChange(false);
                }
            }
        }

        private void SendTrayNotification(string title, string message, bool showRedIcon)
        {
            this.PerformTrayNotification(title, message, showRedIcon);
        }

        private string CreateAlertMessage()
        {
            // Live alerts and test alerts share this rendering, so a test shows the same text a
            // real failure would.
            return RenderTemplate(this.PopupMessageTemplate, null, null, false);
        }

        /// <summary>
        /// Always sends a notification and never changes the icon or the flag. The text is the
        /// rendered template if popups are on, the red-icon message if only the icon is on, and the
        /// generic test message if neither is on. Returns a JSON object with a single success
        /// entry.
        /// </summary>
        public override string PerformTestAlert()
        {
            var jsonResult = new JObject();

            var title = Resources2.ErrorMessages.TestNotificationTitle();
            var message = Resources2.ErrorMessages.TestNotificationMessage();
            if (this.ShouldPopupMessage)
            {
                message = CreateAlertMessage();
            }
            else if (this.ChangeIconRed)
            {
                message = Resources2.ErrorMessages.TestNotificationRedIconMessage();
            }

            SendTrayNotification(title, message, this.ChangeIconRed);

            jsonResult[Resources2.ErrorMessages.Message()] = Resources2.ErrorMessages.TestNotificationTestSuccessful();
            return jsonResult.ToString();
        }

        protected override void PerformStart()
        {
        }

        protected override void PerformStop()
        {
            // Skipped after a healthy transition has already reset the icon.
            if (this._hasRegisteredRedIcon)
            {
                this.PerformTrayIconChange(false);
            }
        }

        public override void StubPerformAction(ConditionState state, bool didChange, ITraceEventArgs traceEventArgs)
        {
            // Records a description only; neither delegate is invoked.
            LastPerformResultDescription = Resources2.ErrorMessages.TestNotificationStubbed();
        }
    }
}
