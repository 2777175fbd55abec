// Stand-in for the maker's cloud hub client (MagHubService and the MagHubClient library). The hub
// can't be reached from here, so it never connects: activation and provisioning report failure,
// no client is ever handed out, and the connection state keeps its default value.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using MagHubClient;
using MagHubShared.Data_Transfer_Objects;

public class MagHubService
{
	/// <summary>
	/// Null while the hub is not connected, which here is always.
	/// </summary>
	public MagnetoClient MagnetoClient
	{
		get
		{
			return null;
		}
	}

	public Task<bool> ActivateMagneto(string url, string username, string agentName)
	{
		return Task.FromResult(false);
	}

	public Task<bool> EnableMagnetoFromLicense(string licenseKeyCode, string magnetoName, string controllerUniqueID)
	{
		return Task.FromResult(false);
	}

	public Task<string> GetAutoSentinelLinkFromConfig(object config)
	{
		return Task.FromResult<string>(null);
	}
}

namespace MagHubClient
{
	public enum MagHubClientConnectionState
	{
	}

	/// <summary>
	/// A connected client. No hub is reachable, so none is ever made; its calls answer as a hub
	/// that has gone away: no response arrives and requests fail.
	/// </summary>
	public class MagnetoClient
	{
		private MagnetoClient()
		{
		}

		public string MagnetoUniqueID
		{
			get
			{
				return null;
			}
		}

		public ITargetBlock<object> MagnetoMessageOutboxQueue
		{
			get
			{
				return null;
			}
		}

		public async Task<T> SendMessageWithExpectedResponse<T>(CancellationToken cancellationToken, object message, Func<T, bool> isExpectedResponse)
		{
			await Task.Delay(Timeout.Infinite, cancellationToken);
			return default(T);
		}

		public Task<IEnumerable<SentinelInfo>> GetClusterSentinels()
		{
			return Task.FromResult<IEnumerable<SentinelInfo>>(null);
		}

		public Task<SentinelInfo> CreateSentinel(string sentinelName)
		{
			return Task.FromException<SentinelInfo>(new HttpRequestException());
		}

		public Task DeleteSentinel(string sentinelUniqueID, bool force)
		{
			return Task.FromException(new HttpRequestException());
		}

		public Task UpdateSentinelName(string sentinelUniqueID, string newSentinelName)
		{
			return Task.FromException(new HttpRequestException());
		}

		public Task ForceReconnect(string sentinelUniqueID)
		{
			return Task.FromException(new HttpRequestException());
		}

		public Task<(int, int, SentinelInfo)> GetSentinelInfo(long sentinelID)
		{
			return Task.FromException<(int, int, SentinelInfo)>(new HttpRequestException());
		}

		public Task<(int, int)> GetEntitledAndRunningSessionCount()
		{
			return Task.FromException<(int, int)>(new HttpRequestException());
		}

		public Task<string> GetNewAgentConfigLink()
		{
			return Task.FromException<string>(new HttpRequestException());
		}

		public Task<string> GetSentinelConfigLink(string sentinelUniqueID)
		{
			return Task.FromException<string>(new HttpRequestException());
		}

		public Task<string> GetSentinelConfigLinkID(string sentinelUniqueID)
		{
			return Task.FromException<string>(new HttpRequestException());
		}

		public Task<string> SendSentinelMagicLink(string sentinelUniqueID, string destinationEmail)
		{
			return Task.FromException<string>(new HttpRequestException());
		}

		public Task<string> SendSentinelAutoConfigLink(string destinationEmail)
		{
			return Task.FromException<string>(new HttpRequestException());
		}
	}
}
