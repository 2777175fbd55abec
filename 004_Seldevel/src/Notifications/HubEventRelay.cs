using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Concurrent;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.WebInterface.Hubs;
using A;
using C;
using D;
using App.Resources;
using App.Web.Dashboard;
using System.Collections.Generic;

namespace Notifications
{
    /// <summary>
    /// Relays server-side events to dashboard clients through the hub context; every notifier
    /// returns quietly while hubContext is null, so events after Dispose are dropped.
    /// </summary>
    public class HubEventRelay : IDisposable
    {
        /// <summary>
        /// Keyed by the raw subscription key; the first four characters are a prefix stripped
        /// before decoding the summary ID.
        /// </summary>
        private readonly ConcurrentDictionary<string, SummarySubscription> subscriptions = new ConcurrentDictionary<string, SummarySubscription>();

        /// <summary>
        /// Holds summaries already resolved by ForwardTraceToSummary so the server lookup and
        /// handler wiring happen once per decoded ID.
        /// </summary>
        private ConcurrentDictionary<string, ISummary> summaryCache = new ConcurrentDictionary<string, ISummary>();

        private ScreenManager manager;

        internal IHubContext<MainHub> hubContext;

        internal ScreenManager Manager
        {
            get
            {
                return manager;
            }
            // Handlers are detached from the old manager only when null is assigned; assigning a
            // second manager directly leaves the first one's handlers attached.
            set
            {
                if (value == null)
                {
                    if (manager?.PingServer != null)
                    {
                        manager.Connection.a(new ConnectionHandler(NotifyAccountUpdated));
                        manager.Connection.a(new ConnectionLostHandler(NotifyConnectionLost));
                        manager.PingServer.SettingsChangedEvent -= NotifySettingsChanged;
                    }
                }
                // Assigning null after detaching means no new handlers are attached, which is how
                // Dispose tears down the event wiring.
                manager = value;
                if (manager?.PingServer != null)
                {
                    manager.Connection.A(new ConnectionHandler(NotifyAccountUpdated));
                    manager.Connection.A(new ConnectionLostHandler(NotifyConnectionLost));
                    manager.Connection.A(new TrialChangeHandler(NotifyTrialChanged));
                    manager.PingServer.SettingsChangedEvent += NotifySettingsChanged;
                }
            }
        }

        private void NotifyAccountUpdated(ICloudConnectAccountUpdatedDelegateArgs c)
        {
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.All.SendAsync(StringPool.GetString99());
        }

        private void NotifyConnectionLost()
        {
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.All.SendAsync(StringPool.GetString100());
        }

        public void NotifySettingsChanged(ISettingsChangedEventArgs c)
        {
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.All.SendAsync(StringPool.GetString101());
        }

        public void NotifyTrialChanged(ITrialChangedEventArgs c)
        {
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.All.SendAsync(StringPool.GetString102());
        }

        internal void NotifyTraceEvent(ITraceEventArgs c)
        {
            // Also guards the PingServer call below, which would throw without a manager.
            if (Manager == null)
            {
                return;
            }
            if (c == null)
            {
                return;
            }
            ICollector collectorByID = Manager.PingServer.GetCollectorByID(c.CollectorID());
            if (collectorByID != null)
            {
                // Names the collector's sample as collector B() plus a separator plus c.a(), sent
                // as the payload while the group itself is just B().
                string groupName = collectorByID.SessionID + StringPool.GetString19() + c.HostID().ToString();
                IHubContext<MainHub> obj = hubContext;
                if (obj != null)
                {
                    IHubContext<MainHub> iHubContext = obj;
                    // Send failures are swallowed by the empty handler so a failed push cannot
                    // fault the trace event source.
                    FireAndForgetHelper.A(iHubContext.Clients.Group(collectorByID.SessionID).SendAsync(StringPool.GetString103(), groupName, c.TraceDateTime().ToLocalTime()), ex => { });
                }
                // A null D() counts as empty, so the group notification fires only when D() has at
                // least one element.
                if ((c.HostIDs()?.Length ?? 0) > 0)
                {
                    NotifyGroup(collectorByID.SessionID);
                }
            }
        }

        public void NotifyGroup(string c)
        {
            string groupName = c + StringPool.GetString104();
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.Group(c).SendAsync(StringPool.GetString105(), groupName);
        }

        private ConcurrentDictionary<string, ISummary> SummaryCache
        {
            get
            {
                return summaryCache;
            }
            set
            {
                summaryCache = value;
            }
        }

        private void ForwardTraceToSummary(ITraceEventArgs c, string d)
        {
            // d must hold at least four characters or Remove throws.
            string d2 = IdEncoder.A(d.Remove(0, 4));
            ISummary summary = null;
            // ContainsKey then TryAdd is not atomic; two threads can both resolve the summary, and
            // only the first add wins while the other instance keeps its handler.
            if (!SummaryCache.ContainsKey(d2))
            {
                summary = Manager.PingServer.FindSummaryByUniqueID(d2);
                if (summary != null)
                {
                    // Removing before adding keeps NotifySummaryChanged attached exactly once even
                    // if it was already registered.
                    summary.SummaryChanged -= NotifySummaryChanged;
                    summary.SummaryChanged += NotifySummaryChanged;
                    SummaryCache.TryAdd(d2, summary);
                }
            }
            // Reached when the ID was already cached or the add lost the race; a failed lookup
            // leaves summary null and nothing is sent.
            if (summary == null)
            {
                SummaryCache.TryGetValue(d2, out summary);
            }
            if (summary != null)
            {
                ICollector collectorByID = Manager.PingServer.GetCollectorByID(c.CollectorID());
                // With no matching collector the sample name goes out empty instead of the message
                // being skipped.
                string text = string.Empty;
                if (collectorByID != null)
                {
                    text = collectorByID.SessionID + StringPool.GetString19() + c.HostID().ToString();
                }
                IHubContext<MainHub> obj = hubContext;
                if (obj == null)
                {
                    return;
                }
                IHubContext<MainHub> iHubContext = obj;
                // Sent to the group named by the undecoded key, the same key the subscription was
                // stored under.
                iHubContext.Clients.Group(d).SendAsync(StringPool.GetString106(), d, text, c.TraceDateTime().ToLocalTime());
            }
        }

        public void NotifySummaryChanged(ISummaryChangedEventArgs c)
        {
            string groupName = StringPool.GetString22() + IdEncoder.Encode(c.SummaryID());
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.Groups(groupName).SendAsync(StringPool.GetString107(), groupName);
        }

        public void BroadcastMessage(string c, string d)
        {
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.All.SendAsync(StringPool.GetString108(), c, d);
        }

        public void NotifyUser(string c)
        {
            IHubContext<MainHub> obj = hubContext;
            if (obj == null)
            {
                return;
            }
            IHubContext<MainHub> iHubContext = obj;
            iHubContext.Clients.Users(c).SendAsync(StringPool.GetString109());
        }

        /// <summary>
        /// c must start with a four-character prefix; an unknown summary throws, and a key already
        /// present is ignored so the callback is attached only once.
        /// </summary>
        internal void Subscribe(string c)
        {
            string key = c;
            string d = IdEncoder.A(key.Remove(0, 4));
            ISummary summary = Manager.PingServer.FindSummaryByUniqueID(d);
            if (summary == null)
            {
                throw new Exception(StringPool.GetString110());
            }
            if (!subscriptions.ContainsKey(key))
            {
                SummarySubscription subscription = new SummarySubscription
                {
                    Subscription = new Events.TraceHopHandler(args => ForwardTraceToSummary(args, key)),
                    Summary = summary
                };
                // Attaching only after a successful TryAdd keeps a racing duplicate from
                // registering a second callback.
                if (subscriptions.TryAdd(key, subscription))
                {
                    summary.TraceHopEvent += subscription.Subscription;
                }
            }
        }

        /// <summary>
        /// Detaches the callback Subscribe attached for the key; an unknown key is ignored.
        /// </summary>
        internal void Unsubscribe(string c)
        {
            SummarySubscription subscription;
            if (subscriptions.TryRemove(c, out subscription))
            {
                subscription.Summary.TraceHopEvent -= subscription.Subscription;
            }
        }

        public void Dispose()
        {
            // The summary is looked up again; if it can no longer be found, the one the
            // subscription holds has its callback detached.
            foreach (KeyValuePair<string, SummarySubscription> item in subscriptions)
            {
                string d = IdEncoder.A(item.Key.Remove(0, 4));
                ISummary summary = Manager.PingServer.FindSummaryByUniqueID(d) ?? item.Value.Summary;
                if (summary != null)
                {
                    summary.TraceHopEvent -= item.Value.Subscription;
                }
            }
            foreach (ISummary cached in SummaryCache.Values)
                cached.SummaryChanged -= NotifySummaryChanged;
            SummaryCache.Clear();
            subscriptions.Clear();
            hubContext = null;
            // Runs the Manager setter's null path, detaching the account and connection-lost
            // handlers before clearing the manager.
            Manager = null;
        }
    }
}
