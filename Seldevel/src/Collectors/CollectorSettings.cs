using System;
using System.Text;
using Seldevel.PacketGenerator;
using Seldevel.Settings;

namespace Collectors
{
    /// <summary>
    /// How a collector sends its probes. PacketGenSettings is not a Setting: it is stored as its
    /// interface type, which cannot be read back.
    /// </summary>
    public class CollectorSettings : SettingsBase
    {
        /// <summary>The pause between two probes of a trace; zero takes the trace delay.</summary>
        [Setting]
        public TimeSpan InterHopDelay { get; set; }

        /// <summary>The packet generator: its id names the protocol (icmp, udp or tcp). ICMP is
        /// what the instrument sends for an unknown id.</summary>
        [Setting("icmp")]
        public string PingTypeID { get; set; }

        /// <summary>Payload bytes per probe.</summary>
        [Setting]
        public int PacketSize { get; set; }

        /// <summary>How long a reply is waited for. Zero would time every probe out.</summary>
        [Setting]
        public TimeSpan Timeout { get; set; }

        [Setting]
        public byte TosDSCPHeaderByte { get; set; }

        /// <summary>The text the payload is filled with.</summary>
        [Setting]
        public string Cargo { get; set; }

        public byte[] GetCargoValue()
        {
            return Encoding.ASCII.GetBytes(Cargo ?? string.Empty);
        }

        [Setting]
        public bool AllowPacketFragmentation { get; set; }

        /// <summary>The id of the network interface to send from; null for any.</summary>
        [Setting]
        public string NetworkInterface { get; set; }

        private IPacketGeneratorSettings packetGenSettings;

        /// <summary>The settings of the generator PingTypeID names; one that has settings (UDP's)
        /// gets its defaults at the first read.</summary>
        public IPacketGeneratorSettings PacketGenSettings
        {
            get
            {
                Type type = packetGenSettings == null ? PacketTypeKind.SettingsTypeOf(PingTypeID) : null;
                return type == null ? packetGenSettings : packetGenSettings = (IPacketGeneratorSettings)Activator.CreateInstance(type);
            }
            set { packetGenSettings = value; }
        }

        /// <summary>
        /// A TimeSpan default cannot be written in the attribute (its text form is hidden), so
        /// Timeout gets its two seconds here: the timeout TraceCollector.CreateProbeRequest
        /// reckons with, which ends within the request's deadline even at the one-second minimum
        /// interval.
        /// </summary>
        public CollectorSettings()
        {
            Timeout = TimeSpan.FromSeconds(2);
        }
    }
}
