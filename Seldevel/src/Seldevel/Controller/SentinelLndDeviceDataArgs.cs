/*
 * Describes one discovered device for a sentinel id: its IP, MAC address and vendor text,
 * hostname, response latency, and the discovery protocols and descriptions gathered for it. Every
 * value is stored exactly as set, with no parsing or validation.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SentinelLndDeviceDataArgs : ISentinelLndDeviceDataArgs
	{
		private long sentinelId;

		private string ip;

		private string macVendorInfo;

		private string macAddress;

		/// <summary>
		/// Single-precision value; the class sets no unit for it.
		/// </summary>
		private float responseLatency;

		/// <summary>
		/// Both arrays are stored by reference, so later changes to the caller's array show through
		/// here, and either may be null.
		/// </summary>
		private string[] discoveryProtocols;

		private string[] descriptions;

		private string hostname;

		public long SentinelID
		{
			get
			{
				return this.sentinelId;
			}
			set
			{
				this.sentinelId = value;
			}
		}

		public string IP
		{
			get
			{
				return this.ip;
			}
			set
			{
				this.ip = value;
			}
		}

		public string MacVendorInfo
		{
			get
			{
				return this.macVendorInfo;
			}
			set
			{
				this.macVendorInfo = value;
			}
		}

		public string MacAddress
		{
			get
			{
				return this.macAddress;
			}
			set
			{
				this.macAddress = value;
			}
		}

		public float ResponseLatency
		{
			get
			{
				return this.responseLatency;
			}
			set
			{
				this.responseLatency = value;
			}
		}

		public string[] DiscoveryProtocols
		{
			get
			{
				return this.discoveryProtocols;
			}
			set
			{
				this.discoveryProtocols = value;
			}
		}

		public string[] Descriptions
		{
			get
			{
				return this.descriptions;
			}
			set
			{
				this.descriptions = value;
			}
		}

		public string Hostname
		{
			get
			{
				return this.hostname;
			}
			set
			{
				this.hostname = value;
			}
		}
	}
}
