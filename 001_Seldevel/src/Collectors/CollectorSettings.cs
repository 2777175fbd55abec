using System;
using System.Text;
using Seldevel.PacketGenerator;

namespace Collectors
{
    /// <summary>
    /// How a collector sends its probes.
    /// </summary>
    public class CollectorSettings
    {
        /// <summary>The pause between two probes of a trace; zero takes the trace delay.</summary>
        public TimeSpan InterHopDelay { get; set; }

        /// <summary>The packet generator: its id names the protocol (icmp, udp or tcp).</summary>
        public string PingTypeID { get; set; }

        /// <summary>Payload bytes per probe.</summary>
        public int PacketSize { get; set; }

        /// <summary>How long a reply is waited for.</summary>
        public TimeSpan Timeout { get; set; }

        public byte TosDSCPHeaderByte { get; set; }

        /// <summary>The text the payload is filled with.</summary>
        public string Cargo { get; set; }

        public byte[] GetCargoValue()
        {
            return Encoding.ASCII.GetBytes(Cargo ?? string.Empty);
        }

        public bool AllowPacketFragmentation { get; set; }

        /// <summary>The id of the network interface to send from; null for any.</summary>
        public string NetworkInterface { get; set; }

        public IPacketGeneratorSettings PacketGenSettings { get; set; }
    }
}
