using System;
using System.Net;
using Collectors;

namespace Seldevel.PacketGenerator
{
    /// <summary>
    /// One probe of a trace and, once the instrument has it back, its reply. Hop n is sent with
    /// TTL n; the target probe (hop 0) goes all the way to the target.
    /// </summary>
    public class PacketInformation
    {
        public PacketInformation(string connectionString, DateTime traceDateTime, IPAddress targetAddress, string pingTypeID, ushort hop, int packetSize, TimeSpan timeout, TimeSpan interHopDelay, byte tosDSCPHeaderByte, byte[] cargo, bool allowFragmentation, string networkInterface)
        {
            ConnectionString = connectionString;
            TraceDateTime = traceDateTime;
            TargetAddress = targetAddress;
            PingTypeID = pingTypeID;
            Hop = hop;
            PacketSize = packetSize;
            Timeout = timeout;
            InterHopDelay = interHopDelay;
            TosDSCPHeaderByte = tosDSCPHeaderByte;
            Cargo = cargo;
            AllowFragmentation = allowFragmentation;
            NetworkInterface = networkInterface;
        }

        /// <summary>The collector the probe belongs to.</summary>
        public string ConnectionString { get; }
        public DateTime TraceDateTime { get; }
        public IPAddress TargetAddress { get; }
        public string PingTypeID { get; }
        public ushort Hop { get; }
        public int PacketSize { get; }
        public TimeSpan Timeout { get; }
        /// <summary>The pause after sending this probe before the next one.</summary>
        public TimeSpan InterHopDelay { get; }
        public byte TosDSCPHeaderByte { get; }
        /// <summary>The bytes the payload is filled with, repeated.</summary>
        public byte[] Cargo { get; }
        public bool AllowFragmentation { get; }
        public string NetworkInterface { get; }
        public IPacketGeneratorSettings GeneratorSettings { get; set; }
        public long TraceNumber { get; set; }
        public bool IsTargetProbe { get; private set; }

        public void MakeTargetProbe()
        {
            IsTargetProbe = true;
        }

        /// <summary>Who answered; IPAddress.None when nobody did.</summary>
        public IPAddress ReplyAddress { get; set; }

        /// <summary>The round trip in milliseconds, or a marker (see LatencyHelper).</summary>
        public float Latency { get; set; }

        /// <summary>The trace the probe belongs to is dropped (the instrument stopped).</summary>
        public bool IsIgnore { get; set; }

        /// <summary>The probe could not be sent.</summary>
        public bool IsNotParticipating { get; set; }

        public bool IsTargetIP
        {
            get { return ReplyAddress != null && ReplyAddress.Equals(TargetAddress); }
        }

        public bool IsTimeoutOrNotParticipating
        {
            get { return IsNotParticipating || LatencyHelper.IsTimeout(Latency); }
        }
    }
}
