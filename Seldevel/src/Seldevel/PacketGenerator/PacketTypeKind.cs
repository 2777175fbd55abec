using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Collectors;
using Utils;

namespace Seldevel.PacketGenerator
{
    /// <summary>
    /// Reads the target port range of a UDP probe from its GeneratorSettings.
    /// </summary>
    public delegate void UdpPortsReader(PacketInformation packet, ref ushort portStart, ref ushort portEnd);

    /// <summary>
    /// The instrument that sends a collector's probes: ICMP echo with the hop as TTL through
    /// Ping; UDP and TCP through sockets, where only an answer of the target itself (a reply,
    /// a refused port) can be seen. Each probe comes back through ReplyReceived with its reply
    /// filled in. It also runs the requests that start the next trace.
    /// </summary>
    public class PacketTypeKind : IPacketGenerator
    {
        private const int TargetProbeTtl = 128;
        private const int TcpPort = 80;

        private readonly ConcurrentDictionary<(string, DateTime), ushort> cancelledBeyond = new ConcurrentDictionary<(string, DateTime), ushort>();
        private CancellationTokenSource running = new CancellationTokenSource();

        /// <summary>
        /// The UDP generator's settings type and the reader of their port range. The generator lives
        /// in an assembly of its own, so the program hands both in when it starts.
        /// </summary>
        public static Type UdpSettingsType { get; set; }
        public static UdpPortsReader UdpPorts { get; set; }

        /// <summary>
        /// The settings type of the generator the ID names; null for one without settings.
        /// </summary>
        public static Type SettingsTypeOf(string pingTypeID)
        {
            return TypeOf(pingTypeID) == GenericPacketType.UDP ? UdpSettingsType : null;
        }

        /// <summary>
        /// Raised with each probe once its reply, timeout or failure is known.
        /// </summary>
        public event Action<PacketInformation> ReplyReceived;

        public void Start()
        {
            running = new CancellationTokenSource();
        }

        public void EnsureStarted()
        {
            if (running.IsCancellationRequested)
                Start();
        }

        /// <summary>
        /// Stops sending: scheduled requests are dropped, and probes not yet sent come back
        /// marked to be ignored.
        /// </summary>
        public void Stop()
        {
            running.Cancel();
        }

        /// <summary>
        /// Sends the probes one after the other, each followed by its inter-hop delay; replies
        /// come back as they arrive.
        /// </summary>
        public void SendPackets(params PacketInformation[] packetRequests)
        {
            CancellationToken token = running.Token;
            Task.Run(async () =>
            {
                foreach (PacketInformation packet in packetRequests)
                {
                    if (token.IsCancellationRequested)
                    {
                        packet.IsIgnore = true;
                        ReplyReceived?.Invoke(packet);
                        continue;
                    }
                    if (IsCancelled(packet))
                        continue;
                    _ = Probe(packet);
                    if (packet.InterHopDelay > TimeSpan.Zero)
                        await Task.Delay(packet.InterHopDelay).ConfigureAwait(false);
                }
            });
        }

        /// <summary>
        /// Runs the request's callback once its delay has passed, with the time it was due.
        /// </summary>
        public void Schedule(ProbeRequest request)
        {
            DateTime due = Clock.UtcNow + request.Delay();
            Task.Delay(request.Delay(), running.Token).ContinueWith(delay =>
            {
                if (!delay.IsCanceled)
                    request.Callback()(request.Delay(), request.Archive(), due);
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// The probes of the trace beyond the hop are not sent any more.
        /// </summary>
        public void CancelPackets(string connectionString, DateTime traceDateTime, ushort hop)
        {
            cancelledBeyond[(connectionString, traceDateTime)] = hop;
            foreach ((string, DateTime) key in cancelledBeyond.Keys)
            {
                if (key.Item2 < traceDateTime - TimeSpan.FromMinutes(10))
                    cancelledBeyond.TryRemove(key, out ushort _);
            }
        }

        private bool IsCancelled(PacketInformation packet)
        {
            ushort hop;
            return !packet.IsTargetProbe && cancelledBeyond.TryGetValue((packet.ConnectionString, packet.TraceDateTime), out hop) && packet.Hop > hop;
        }

        private static GenericPacketType TypeOf(string pingTypeID)
        {
            GenericPacketType type;
            return Enum.TryParse(pingTypeID, true, out type) ? type : GenericPacketType.ICMP;
        }

        private static byte[] Payload(PacketInformation packet)
        {
            byte[] payload = new byte[Math.Max(0, packet.PacketSize)];
            if (packet.Cargo != null && packet.Cargo.Length > 0)
            {
                for (int i = 0; i < payload.Length; i++)
                    payload[i] = packet.Cargo[i % packet.Cargo.Length];
            }
            return payload;
        }

        private async Task Probe(PacketInformation packet)
        {
            int ttl = packet.IsTargetProbe ? TargetProbeTtl : packet.Hop;
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                GenericPacketType type = TypeOf(packet.PingTypeID);
                IPAddress from;
                if (type == GenericPacketType.UDP || type == GenericPacketType.TCP)
                {
                    from = await SocketProbe(packet, type == GenericPacketType.TCP, ttl).ConfigureAwait(false) ? packet.TargetAddress : null;
                }
                else
                {
                    using (Ping ping = new Ping())
                    {
                        PingReply reply = await ping.SendPingAsync(packet.TargetAddress, packet.Timeout, Payload(packet), new PingOptions(ttl, !packet.AllowFragmentation)).ConfigureAwait(false);
                        from = reply.Status == IPStatus.TimedOut ? null : reply.Address;
                    }
                }
                packet.ReplyAddress = from ?? IPAddress.None;
                packet.Latency = from == null ? LatencyHelper.TimeoutLatency : (float)watch.Elapsed.TotalMilliseconds;
            }
            catch (Exception e) when (e is PingException || e is SocketException || e is InvalidOperationException)
            {
                packet.ReplyAddress = IPAddress.None;
                packet.Latency = LatencyHelper.NotParticipatingLatency;
                packet.IsNotParticipating = true;
            }
            ReplyReceived?.Invoke(packet);
        }

        /// <summary>
        /// Sends one UDP datagram or TCP connection request with the TTL. True when the target
        /// answered in time: with data, an accepted or refused connection, or a closed port.
        /// </summary>
        private static async Task<bool> SocketProbe(PacketInformation packet, bool tcp, int ttl)
        {
            using (Socket socket = new Socket(packet.TargetAddress.AddressFamily, tcp ? SocketType.Stream : SocketType.Dgram, tcp ? ProtocolType.Tcp : ProtocolType.Udp))
            using (CancellationTokenSource timeout = new CancellationTokenSource(packet.Timeout))
            {
                socket.Ttl = (short)ttl;
                if (packet.TargetAddress.AddressFamily == AddressFamily.InterNetwork)
                    socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.TypeOfService, packet.TosDSCPHeaderByte);
                try
                {
                    if (tcp)
                    {
                        await socket.ConnectAsync(new IPEndPoint(packet.TargetAddress, TcpPort), timeout.Token).ConfigureAwait(false);
                    }
                    else
                    {
                        socket.DontFragment = !packet.AllowFragmentation;
                        ushort portStart = 0, portEnd = 0;
                        UdpPorts(packet, ref portStart, ref portEnd);
                        socket.Connect(new IPEndPoint(packet.TargetAddress, portStart + packet.Hop % (portEnd - portStart + 1)));
                        socket.Send(Payload(packet));
                        await socket.ReceiveAsync(new byte[1], SocketFlags.None, timeout.Token).ConfigureAwait(false);
                    }
                    return true;
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionRefused || e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    return true;
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
            }
        }
    }
}
