using System;
using System.Threading;

namespace CloudSessions {
    public partial class CloudConnectService {
        /// <summary>
        /// The accessors of the events whose backing fields CloudConnectService.cs declares without
        /// one; they subscribe lock-free like the accessors written out there.
        /// </summary>
        public event Events.SentinelDeviceDataHandler SentinelLndDeviceDataReceived { add { Subscribe(ref sentinelDeviceData, value); } remove { Unsubscribe(ref sentinelDeviceData, value); } }
        public event Events.CloudConnectConfigChangedHandler MagHubProtocolConfigured { add { Subscribe(ref cloudConnectConfigChanged, value); } remove { Unsubscribe(ref cloudConnectConfigChanged, value); } }
        public event Events.MaghubMessageHandler MagHubMessageNeedsDisplayed { add { Subscribe(ref maghubMessage, value); } remove { Unsubscribe(ref maghubMessage, value); } }
        public event Events.CloudConnectStatusChangedHandler CloudConnectEnabled { add { Subscribe(ref cloudConnectStatusChanged, value); } remove { Unsubscribe(ref cloudConnectStatusChanged, value); } }
        public event Events.AgentEnablementHandler AgentEnablementChanged { add { Subscribe(ref agentEnablement, value); } remove { Unsubscribe(ref agentEnablement, value); } }
        public event Events.FailureHandler CloudConnectExceptionEvent { add { Subscribe(ref failure, value); } remove { Unsubscribe(ref failure, value); } }
        public event Events.SessionRefusedHandler SessionRefusedEvent { add { Subscribe(ref sessionRefused, value); } remove { Unsubscribe(ref sessionRefused, value); } }
        public event Events.CloudConnectConfigUpdateHandler CloudConnectConfigChangedEvent { add { Subscribe(ref cloudConnectConfigUpdate, value); } remove { Unsubscribe(ref cloudConnectConfigUpdate, value); } }
        public event Events.CloudConnectMessageHandler CloudConnectMessageEvent { add { Subscribe(ref cloudConnectMessage, value); } remove { Unsubscribe(ref cloudConnectMessage, value); } }
        public event Events.CloudConnectStatusBarHandler CloudConnectStatusBarEvent { add { Subscribe(ref cloudConnectStatusBar, value); } remove { Unsubscribe(ref cloudConnectStatusBar, value); } }
        public event Events.ChangeSetHandler SendSupportTicketEvent { add { Subscribe(ref sendSupportTicket, value); } remove { Unsubscribe(ref sendSupportTicket, value); } }
        public event Events.CloudConnectAccountUpdatedHandler CloudConnectAccountUpdated { add { Subscribe(ref cloudConnectAccountUpdated, value); } remove { Unsubscribe(ref cloudConnectAccountUpdated, value); } }
        public event Events.AggregationStateHandler AggregationProcessStateChanged { add { Subscribe(ref aggregationProcessStateChanged, value); } remove { Unsubscribe(ref aggregationProcessStateChanged, value); } }

        /// <summary>
        /// Lock-free subscription. The combined delegate is stored only if the field still holds
        /// the value read. Otherwise the loop retries with the value another thread stored, so
        /// concurrent subscriptions are never lost.
        /// </summary>
        private static void Subscribe<T>(ref T field, T value) where T : Delegate {
            T current = field;
            T previous;
            do {
                previous = current;
                // CompareExchange returns the field's value before the call. When that equals
                // previous, the store took effect and the loop ends.
                current = Interlocked.CompareExchange(ref field, (T)Delegate.Combine(previous, value), previous);
            } while (current != previous);
        }

        /// <summary>
        /// The same retry loop as Subscribe. Delegate.Remove drops the last occurrence of value,
        /// leaves the list unchanged when value is absent, and gives null when the last handler
        /// goes.
        /// </summary>
        private static void Unsubscribe<T>(ref T field, T value) where T : Delegate {
            T current = field;
            T previous;
            do {
                previous = current;
                current = Interlocked.CompareExchange(ref field, (T)Delegate.Remove(previous, value), previous);
            } while (current != previous);
        }
    }
}
