/*
 * Relays events from the screen manager's connection, its ping server and its summaries to SignalR
 * clients through the hub context. Assigning Manager attaches the connection and settings
 * handlers. Subscribe attaches a per-key trace handler to a summary and records it.
 * ForwardTraceToSummary then caches that summary and hooks its change event, and Unsubscribe and
 * Dispose detach what was attached. Each send first copies hubContext to a local and returns when
 * it is null, and no send is awaited.
 */
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Concurrent;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.WebInterface.Hubs;
using A;
using Seldevel.WebInterface.Utils;
using Seldevel.ViewModel;
using App.Resources;
using App.Web.Dashboard;
using System.Collections.Generic;

namespace Notifications
{
    public class HubEventRelay : IDisposable
    {
        /// <summary>
        /// Maps each subscribed key to its summary and the exact handler attached to it, so that
        /// same delegate instance can be detached later.
        /// </summary>
        private readonly ConcurrentDictionary<string, SummarySubscription> subscriptions = new ConcurrentDictionary<string, SummarySubscription>();

        /// <summary>
        /// Summaries whose SummaryChanged event this relay has hooked, keyed by decoded summary ID;
        /// Dispose unhooks every entry.
        /// </summary>
        private ConcurrentDictionary<string, ISummary> summaryCache = new ConcurrentDictionary<string, ISummary>();

        private ScreenManager manager;

        /// <summary>
        /// Stays null until it is assigned, and Dispose sets it back to null; every sender returns
        /// early while it is null.
        /// </summary>
        internal IHubContext<MainHub> hubContext;

        internal ScreenManager Manager
        {
            get
            {
                return manager;
            }
            set
            {
                // Handlers come off the previous manager only when null is assigned. Removal works
                // because a new delegate built on the same target and method compares equal to the
                // one added.
                if (value == null)
                {
                    if (manager?.PingServer != null)
                    {
                        manager.Connection.RemoveAccountUpdatedHandler(new ConnectionHandler(NotifyAccountUpdated));
                        manager.Connection.RemoveConnectionLostHandler(new ConnectionLostHandler(NotifyConnectionLost));
                        manager.PingServer.SettingsChangedEvent -= NotifySettingsChanged;
                    }
                }
                manager = value;
                // Handlers are attached only when the new manager has a PingServer; Connection is
                // used without its own null check.
                if (manager?.PingServer != null)
                {
                    manager.Connection.AddAccountUpdatedHandler(new ConnectionHandler(NotifyAccountUpdated));
                    manager.Connection.AddConnectionLostHandler(new ConnectionLostHandler(NotifyConnectionLost));
                    manager.Connection.AddTrialChangedHandler(new TrialChangeHandler(NotifyTrialChanged));
                    manager.PingServer.SettingsChangedEvent += NotifySettingsChanged;
                }
            }
        }

        private void NotifyAccountUpdated(ICloudConnectAccountUpdatedDelegateArgs args)
        {
            // Copying the field to a local keeps the null check and the send on the same reference
            // if Dispose clears the field in between.
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            // The returned task is discarded, so a failed send is not observed here.
            context.Clients.All.SendAsync(StringPool.GetString99());
        }

        private void NotifyConnectionLost()
        {
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            context.Clients.All.SendAsync(StringPool.GetString100());
        }

        public void NotifySettingsChanged(ISettingsChangedEventArgs args)
        {
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            context.Clients.All.SendAsync(StringPool.GetString101());
        }

        public void NotifyTrialChanged(ITrialChangedEventArgs args)
        {
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            context.Clients.All.SendAsync(StringPool.GetString102());
        }

        internal void NotifyTraceEvent(ITraceEventArgs args)
        {
            // Manager.PingServer is used below without a null check, so an assigned manager needs
            // one.
            if (Manager == null)
            {
                return;
            }
            if (args == null)
            {
                return;
            }
            ICollector collectorByID = Manager.PingServer.GetCollectorByID(args.CollectorID());
            if (collectorByID != null)
            {
                // Names the collector's sample as collector B() plus a separator plus args.a(), sent
                // as the payload while the group itself is just B().
                string groupName = collectorByID.SessionID + StringPool.GetString19() + args.HostID().ToString();
                IHubContext<MainHub> context = hubContext;
                if (context != null)
                {
                    // Goes only to the collector's session group, carrying the trace time in local
                    // time; the handler given to Forget does nothing with the exception.
                    FireAndForgetHelper.Forget(context.Clients.Group(collectorByID.SessionID).SendAsync(StringPool.GetString103(), groupName, args.TraceDateTime().ToLocalTime()), ex => { });
                }
                // A null HostIDs() counts as empty, so the group notification fires only when
                // HostIDs() has at least one element.
                if ((args.HostIDs()?.Length ?? 0) > 0)
                {
                    NotifyGroup(collectorByID.SessionID);
                }
            }
        }

        public void NotifyGroup(string sessionID)
        {
            // For session "S1" the group addressed is "S1", while the payload is "S1" followed by
            // a fixed suffix.
            string groupName = sessionID + StringPool.GetString104();
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            context.Clients.Group(sessionID).SendAsync(StringPool.GetString105(), groupName);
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

        private void ForwardTraceToSummary(ITraceEventArgs args, string key)
        {
            // key must hold at least four characters or Remove throws.
            string summaryID = IdEncoder.Decode(key.Remove(0, 4));
            ISummary summary = null;
            // The first time a summary ID is seen, the summary is looked up and its change event
            // is hooked. Removing before adding leaves a single hook even if the event was hooked
            // before.
            if (!SummaryCache.ContainsKey(summaryID))
            {
                summary = Manager.PingServer.FindSummaryByUniqueID(summaryID);
                if (summary != null)
                {
                    summary.SummaryChanged -= NotifySummaryChanged;
                    summary.SummaryChanged += NotifySummaryChanged;
                    SummaryCache.TryAdd(summaryID, summary);
                }
            }
            // A cache hit leaves summary null up to here, so it is read from the cache instead.
            if (summary == null)
            {
                SummaryCache.TryGetValue(summaryID, out summary);
            }
            if (summary != null)
            {
                ICollector collectorByID = Manager.PingServer.GetCollectorByID(args.CollectorID());
                // Stays empty when the collector is unknown, and the message is still sent.
                string sampleName = string.Empty;
                if (collectorByID != null)
                {
                    sampleName = collectorByID.SessionID + StringPool.GetString19() + args.HostID().ToString();
                }
                IHubContext<MainHub> context = hubContext;
                if (context == null)
                {
                    return;
                }
                // The group addressed is the raw key that Subscribe registered, and the key is
                // also the first argument.
                context.Clients.Group(key).SendAsync(StringPool.GetString106(), key, sampleName, args.TraceDateTime().ToLocalTime());
            }
        }

        public void NotifySummaryChanged(ISummaryChangedEventArgs args)
        {
            // The group name is a fixed prefix plus the encoded summary ID, and the same name is
            // sent as the payload.
            string groupName = StringPool.GetString22() + IdEncoder.Encode(args.SummaryID());
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            context.Clients.Groups(groupName).SendAsync(StringPool.GetString107(), groupName);
        }

        public void BroadcastMessage(string id, string message)
        {
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            // Goes to every connected client, with the id and the message as arguments.
            context.Clients.All.SendAsync(StringPool.GetString108(), id, message);
        }

        public void NotifyUser(string userName)
        {
            IHubContext<MainHub> context = hubContext;
            if (context == null)
            {
                return;
            }
            // Reaches only the connections of the named user.
            context.Clients.Users(userName).SendAsync(StringPool.GetString109());
        }

        /// <summary>
        /// key must start with a four-character prefix; an unknown summary throws, and a key already
        /// present is ignored so the callback is attached only once.
        /// </summary>
        internal void Subscribe(string key)
        {
            string summaryID = IdEncoder.Decode(key.Remove(0, 4));
            ISummary summary = Manager.PingServer.FindSummaryByUniqueID(summaryID);
            if (summary == null)
            {
                throw new Exception(StringPool.GetString110());
            }
            if (!subscriptions.ContainsKey(key))
            {
                // The lambda captures key, so each trace hop is forwarded with the key it was
                // subscribed under.
                SummarySubscription subscription = new SummarySubscription
                {
                    Subscription = new Events.TraceHopHandler(args => ForwardTraceToSummary(args, key)),
                    Summary = summary
                };
                // The handler is attached only when this call wins the add, so two racing
                // Subscribe calls for one key attach it only once.
                if (subscriptions.TryAdd(key, subscription))
                {
                    summary.TraceHopEvent += subscription.Subscription;
                }
            }
        }

        /// <summary>
        /// Detaches the callback Subscribe attached for the key; an unknown key is ignored.
        /// </summary>
        internal void Unsubscribe(string key)
        {
            SummarySubscription subscription;
            // TryRemove lets only one caller detach a given subscription.
            if (subscriptions.TryRemove(key, out subscription))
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
                // Manager must still be set here, because it is cleared only at the end of
                // Dispose; each key must also be at least four characters long.
                string summaryID = IdEncoder.Decode(item.Key.Remove(0, 4));
                ISummary summary = Manager.PingServer.FindSummaryByUniqueID(summaryID) ?? item.Value.Summary;
                if (summary != null)
                {
                    summary.TraceHopEvent -= item.Value.Subscription;
                }
            }
            // Unhooks each summary that ForwardTraceToSummary hooked.
            foreach (ISummary cached in SummaryCache.Values)
                cached.SummaryChanged -= NotifySummaryChanged;
            SummaryCache.Clear();
            subscriptions.Clear();
            // Clearing the context makes any late event return without sending.
            hubContext = null;
            // Assigning null goes through the setter, which detaches the account, connection-lost
            // and settings handlers.
            Manager = null;
        }
    }
}
