/*
 * Carries descriptive and status data for one client through plain get/set properties, filled
 * either field by field or copied from any IClientInfo. FromSentinelInfo builds one from a
 * SentinelInfo including its ClientDetails, and Clone makes an independent copy. Two string
 * helpers combine the name with online-status text taken from resources.
 */
using System;
using MagHubShared.Data_Transfer_Objects;
using Resources2;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class ClientSentinelInfo : IClientSentinelInfo, IClientInfo
	{
		private string name;

		private long id;

		private string uniqueId;

		private bool isOnline;

		private int openSessions;

		private int totalSessions;

		private string securityKey;

		private bool configured;

		private System.DateTime lastMessageDateTime;

		private string machineId;

		/// <summary>
		/// Kept as a raw integer; the class gives its values no meaning.
		/// </summary>
		private int platform;

		private string version;

		private string targetVersion;

		private bool serviceRunning;

		private string machineName;

		private string clientDetails;

        /// <summary>
        /// Leaves every field at its default: null strings, zero ids and counts, false flags and
        /// DateTime.MinValue.
        /// </summary>
        public ClientSentinelInfo()
        {
        }

        /// <summary>
        /// Copies the listed values but not ClientDetails, which stays null unless set afterwards,
        /// as FromSentinelInfo does; a null info throws NullReferenceException at the first read.
        /// </summary>
        public ClientSentinelInfo(IClientInfo info)
        {
            Configured = info.Configured;
            Name = info.Name;
            ID = info.ID;
            UniqueID = info.UniqueID;
            IsOnline = info.IsOnline;
            OpenSessions = info.OpenSessions;
            TotalSessions = info.TotalSessions;
            SecurityKey = info.SecurityKey;
            Configured = info.Configured;
            MachineName = info.MachineName;
            LastMessageDateTime = info.LastMessageDateTime;
            MachineID = info.MachineID;
            Platform = info.Platform;
            Version = info.Version;
            TargetVersion = info.TargetVersion;
            ServiceRunning = info.ServiceRunning;
        }

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public long ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public string UniqueID
		{
			get
			{
				return this.uniqueId;
			}
			set
			{
				this.uniqueId = value;
			}
		}

		public bool IsOnline
		{
			get
			{
				return this.isOnline;
			}
			set
			{
				this.isOnline = value;
			}
		}

		public int OpenSessions
		{
			get
			{
				return this.openSessions;
			}
			set
			{
				this.openSessions = value;
			}
		}

		public int TotalSessions
		{
			get
			{
				return this.totalSessions;
			}
			set
			{
				this.totalSessions = value;
			}
		}

		public string SecurityKey
		{
			get
			{
				return this.securityKey;
			}
			set
			{
				this.securityKey = value;
			}
		}

		public bool Configured
		{
			get
			{
				return this.configured;
			}
			set
			{
				this.configured = value;
			}
		}

		public System.DateTime LastMessageDateTime
		{
			get
			{
				return this.lastMessageDateTime;
			}
			set
			{
				this.lastMessageDateTime = value;
			}
		}

		public string MachineID
		{
			get
			{
				return this.machineId;
			}
			set
			{
				this.machineId = value;
			}
		}

		public int Platform
		{
			get
			{
				return this.platform;
			}
			set
			{
				this.platform = value;
			}
		}

		public string Version
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
			}
		}

		public string TargetVersion
		{
			get
			{
				return this.targetVersion;
			}
			set
			{
				this.targetVersion = value;
			}
		}

		public bool ServiceRunning
		{
			get
			{
				return this.serviceRunning;
			}
			set
			{
				this.serviceRunning = value;
			}
		}

		public string MachineName
		{
			get
			{
				return this.machineName;
			}
			set
			{
				this.machineName = value;
			}
		}

		public string ClientDetails
		{
			get
			{
				return this.clientDetails;
			}
			set
			{
				this.clientDetails = value;
			}
		}

		/// <summary>
		/// Gives the bare name for an online client and appends a resource text when it is offline.
		/// </summary>
		public string DisplayString
		{
			get
			{
				return this.Name + (this.IsOnline ? string.Empty : ErrorMessages.Re());
			}
		}

		public static ClientSentinelInfo FromSentinelInfo(SentinelInfo s)
		{
            // ClientDetails is set after construction because the copying constructor does not
            // take it.
            return new ClientSentinelInfo(s) { ClientDetails = s.ClientDetails };
		}

		public ClientSentinelInfo Clone()
		{
			// Shallow copy; every field is a string or a value type, so the clone shares no
			// mutable object with the source and each can be changed without affecting the other.
			return (ClientSentinelInfo)base.MemberwiseClone();
		}

		public string GetDebugInfoString()
		{
			// Joins resource texts with the name and one of two status texts chosen by IsOnline.
			return ErrorMessages.RF() + this.Name + ErrorMessages.aE() + (this.IsOnline ? ErrorMessages.RG() : ErrorMessages.Rf());
		}
	}
}
