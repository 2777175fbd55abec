/*
 * Handles the sentinel side of the cloud connection: provisioning from the license, applying an
 * agent config, listing, creating, renaming, deleting and reconnecting sentinels, and starting or
 * stopping LND on one. Most methods reach the hub through _magnetoClient and its MagnetoClient and
 * throw when either is null; GetSentinels instead returns null. GetSentinels and CreateSentinel
 * also mirror their results into the MagHub client settings cache, each locking on the settings
 * object so their writes don't interleave.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Newtonsoft.Json;
using Remoting;
using Seldevel.Persistence;
using MagHubClient;
using MagHubShared.Data_Transfer_Objects;
using MagHubShared.Messaging;
using MagHubShared.Messaging.Messages.MagnetoMessages;
using MagHubShared.Messaging.Messages.SentinelMessages;
using Resources2;
using Utils;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Settings;
using Seldevel.Settings.Server;

namespace CloudSessions
{
	public partial class CloudConnectService : RemotableService, IPingServer, IDisposable
	{
		/// <summary>
		/// Reports configuration failures as a returned message rather than throwing, but only
		/// CloudConnectConfigException is caught; errors from the provisioning call itself
		/// propagate to the caller.
		/// </summary>
		public async Task<String> EnableMagnetoFromLicense (string magnetoName)
		{
			try {
				var css = Core.GetServerSettings ().CloudServerSettings;
				ILicense license = LicenseProvider?.Invoke ();
				// A sentinel client cannot be provisioned. The exception is caught below, raises
				// CloudConnectExceptionEvent and still returns the failure message.
				if (css.IsSentinelClient) {
					throw new CloudConnectConfigException (ErrorMessages.ClientConnectedToSentinel);
				}

				// A missing license, or one that is not entitled or not OK, fails without
				// contacting the hub.
				if (license == null || !license.Entitled || !license.IsOK) {
					return ErrorMessages.CloudSetupFailed;
				}

				// Try to provision
				if (await _magnetoClient.EnableMagnetoFromLicense (license.LicenseKeyCode, magnetoName, _agent.GetControllerUniqueID ())) {
					return ErrorMessages.CloudSetupSuccessful;
				}

				// A false result from provisioning yields the same message as a bad license, so
				// callers cannot tell the two cases apart.
				return ErrorMessages.CloudSetupFailed;
			} catch (CloudConnectConfigException ccex) {
				failure?.Invoke (ccex);
				return ErrorMessages.CloudSetupFailed;
			}
		}

		public async Task UpdateAgentFromConfig (CloudConnectAgentConfig config)
		{
			// Reapplying a config with the saved link ID skips URL resolution and does not raise
			// agentEnablement again.
			if (config.ConfigLinkID == Core.GetServerSettings ().CloudServerSettings.AgentLinkID) {
				// No need to do anything
				return;
			}

			var magHubConfigURL = await _magnetoClient.GetAutoSentinelLinkFromConfig (config);
			
			if(String.IsNullOrEmpty (magHubConfigURL)){
				throw new Exception (ErrorMessages.ClientConfigurationError);
			}

			// Settings are saved only after this succeeds; if it throws, AgentLinkID keeps its old
			// value, so retrying with the same config runs the whole path again.
			await UseMagHubConfigUrl (magHubConfigURL, false);

			// Save the config
			var ss = Core.GetServerSettings ();
			// Settings are read after the awaits, so changes saved while the URL was being applied
			// are not overwritten with an older copy.
			var css = ss.CloudServerSettings;
			css.AgentName = config.AgentName;
			css.AgentLinkID = config.ConfigLinkID;
			Core.SaveServerSettings (ss);

			agentEnablement?.Invoke (new AgentEnablementChangedArgs{ Enabled = true });
		}

		/// <summary>
		/// Returns null when there is no client or the hub returns null; otherwise a list sorted by
		/// Name.
		/// </summary>
		public async Task<IEnumerable<ClientSentinelInfo>> GetSentinels ()
		{
			var magnetoClient = this._magnetoClient?.MagnetoClient;
			IEnumerable<ClientSentinelInfo> cspis = null;
			if (magnetoClient != null) {
				var ssis = await magnetoClient
					.GetClusterSentinels ();
				cspis = ssis?.Select (ClientSentinelInfo.FromSentinelInfo);
				if(cspis != null){
					// Materialises the projection so FromSentinelInfo runs once per entry, not on
					// each enumeration.
					cspis = cspis.ToList ();
				}
			}
			if (cspis != null) {
				cspis = cspis
					.OrderBy (x => x.Name)
					.ToList ();
				var cspisToCache = cspis;
				// The cache write runs in the background so the caller doesn't wait on the save;
				// failures go to errorRaised instead of the caller.
				BackgroundTasks.Forget (Task.Run (() => {
					var msc = Core.GetMagHubClientSettings ();
					lock (msc) {
						// Clearing then adding replaces the cache wholesale with the hub's current
						// list, dropping entries CreateSentinel appended.
						msc.SentinelInfos.Clear ();
						msc.SentinelInfos.AddRange (cspisToCache);
						Core.SaveMagHubClientSettings (msc);
					}
				}), err => {
					errorRaised?.Invoke (err);
				});
			}
			return cspis;
		}

		public async Task<int> GetSentinelCount()
		{
			var sentinels = await GetSentinels();
			// A null list, which means not connected, counts as 0, so zero does not prove there
			// are no sentinels.
			return sentinels?.Count() ?? 0;
		}

		public async Task<ClientSentinelInfo> CreateSentinel(string sentinelName)
		{
			// Add new Sentinel
			// Not connected: throw as the sibling methods do instead of awaiting a null task.
			var magnetoClient = _magnetoClient?.MagnetoClient ?? throw new Exception (ErrorMessages.MagnetoClientUnavailable);
			var chsi = await magnetoClient.CreateSentinel(sentinelName);
			var csi = ClientSentinelInfo.FromSentinelInfo(chsi);

			// Update the settings cache
			var msc = Core.GetMagHubClientSettings();
			lock (msc)
			{
				// Appends without checking for an existing entry with the same ID; the next
				// GetSentinels rebuilds the list anyway.
				msc.SentinelInfos.Add(csi);
				Core.SaveMagHubClientSettings(msc);
			}

			return csi;
		}

		public async Task DeleteSentinel (string sentinelUniqueID, bool force = false)
		{
			// Separate messages distinguish cloud connect never being enabled from the client
			// being currently unavailable; the rename, reconnect and info methods below check in
			// the same order.
			if (_magnetoClient == null) {
				throw new Exception (ErrorMessages.CloudConnectNotEnabled);
			}
			if (_magnetoClient.MagnetoClient == null) {
				throw new Exception (ErrorMessages.MagnetoClientUnavailable);
			}
			await _magnetoClient.MagnetoClient.DeleteSentinel (sentinelUniqueID, force);
		}

		public async Task<bool> StartLndOnSentinel(long sentinelID, string requestGuid, bool useArp, bool useSsdp, bool useSubnetPing, bool useZeroconf)
		{
			var mc = _magnetoClient?.MagnetoClient;
			if (mc == null)
			{
				throw new Exception(ErrorMessages.MagNotConnected);
			}

			var request = new LndRequestMessage
			{
				SentinelID = sentinelID,
				MagnetoUniqueID = mc.MagnetoUniqueID,
				RequestGuid = requestGuid,
				UseProtocolArp = useArp,
				UseProtocolSsdp = useSsdp,
				UseProtocolSubnetPing = useSubnetPing,
				UseProtocolZeroconf = useZeroconf
			};

			// Send the request to the sentinel

			using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(10));
			// Waits for an acceptance whose RequestGuid matches this request, ignoring other
			// replies; the token is cancelled if none arrives within 10 seconds. True is returned
			// only after a matching reply.
			await mc.SendMessageWithExpectedResponse<LndRequestAcceptedMessage>(cancellation.Token, request, responseMessage => responseMessage.RequestGuid == request.RequestGuid);
			return true;
		}

		public async Task<bool> StopLndOnSentinel(long sentinelID, string uuid)
		{
			var mc = _magnetoClient?.MagnetoClient;
			if (mc == null)
			{
				throw new Exception(ErrorMessages.MagNotConnected);
			}

			// Send the request to the sentinel
			var request = new LndStopMessage
			{
				SentinelID = sentinelID,
				MagnetoUniqueID = mc.MagnetoUniqueID,
				RequestGuid = uuid
			};
			// Posts to the outbox without awaiting any reply; the result only says whether the
			// queue accepted the message.
			return await mc.MagnetoMessageOutboxQueue.SendAsync(request); // fire and forget
		}

		public async Task UpdateSentinelName (string sentinelUniqueID, string newSentinelName)
		{
			if (_magnetoClient == null) {
				throw new Exception (ErrorMessages.CloudConnectNotEnabled);
			}
			if (_magnetoClient.MagnetoClient == null) {
				throw new Exception (ErrorMessages.MagnetoClientUnavailable);
			}
			await _magnetoClient.MagnetoClient.UpdateSentinelName (sentinelUniqueID, newSentinelName);
		}

		public async Task ForceReconnect (string sentinelUniqueID)
		{
			if (_magnetoClient == null) {
				throw new Exception (ErrorMessages.CloudConnectNotEnabled);
			}
			if (_magnetoClient.MagnetoClient == null) {
				throw new Exception (ErrorMessages.MagnetoClientUnavailable);
			}
			await _magnetoClient.MagnetoClient.ForceReconnect (sentinelUniqueID);
		}

		public async Task<SentinelInfoWithSessionCounts> GetSentinelInfo (long remoteAgentID)
		{
			if (_magnetoClient == null) {
				throw new Exception (ErrorMessages.CloudConnectNotEnabled);
			}
			if (_magnetoClient.MagnetoClient == null) {
				throw new Exception (ErrorMessages.MagnetoClientUnavailable);
			}
			// The hub returns the session counts and raw info as a tuple; only the info is
			// converted to the client type.
			var (all, associated, si) = await _magnetoClient.MagnetoClient.GetSentinelInfo (remoteAgentID);
			return new SentinelInfoWithSessionCounts {
				AllSessions = all,
				AssociatedSessions = associated,
				Info = ClientSentinelInfo.FromSentinelInfo (si)
			};
		}
	}
}
