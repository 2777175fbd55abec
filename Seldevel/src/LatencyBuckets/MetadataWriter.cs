/*
 * Turns a collector record's newest or focus-range route samples into one binary export on a
 * caller's stream. Export locks the record's store and runs the constructor, which computes the
 * checksum, builds the header and metadata, and then calls CollectSamples to drive BuildHopGroups.
 * Each route change opens a HopGroup, RegisterHosts maps its hops to HostEntry columns, and
 * AddSampleValues appends each hop's latency to its column. A running position counter, the
 * timestamps array and a host-id/occurrence key dictionary tie these steps together. The output
 * order is header, metadata, checksum, groups, timestamps, host columns, events, then deltas.
 */
using A;
using Resources2;
using Collectors;
using Seldevel.Persistence.Sqlite;
using CloudSessions;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Seldevel.ImportExport;
using Seldevel.Model;

namespace LatencyBuckets
{
    public class MetadataWriter
    {
        /// <summary>
        /// The constructor does all the work, so the new instance is discarded. Holding the store's
        /// lock makes other code that locks the same store wait until the whole export is written.
        /// </summary>
        public static void Export(CollectorRecord record, Stream stream, string checksumText, StatisticKind platform, string os, string build, int maxSamples, FocusRange focusRange = null)
        {
            lock (record.GetStore())
            {
                new MetadataWriter(record, stream, checksumText, platform, os, build, maxSamples, focusRange);
            }
        }

        private MetadataWriter(CollectorRecord record, Stream stream, string checksumText, StatisticKind platform, string os, string build, int maxSamples, FocusRange focusRange = null)
        {
            // The checksum is the CRC32 of the UTF-8 bytes of checksumText, or 0 when that text is
            // null or empty.
            this.checksum = ((string.IsNullOrEmpty(checksumText) ? 0U : Crc32Checksum.Compute(Encoding.UTF8.GetBytes(checksumText))));
            this.CreateHeader();
            this.CreateMetadata(record.GetKnownHosts(), platform, os, build);
            // CollectSamples must run before the custom-value lookup below, because that lookup
            // reads the hostEntries it fills.
            this.CollectSamples(record, maxSamples, focusRange);
            if (record.IsUsingCustomColumnValues())
            {
                // Custom values are requested by HostId in hostEntries order, which is the same
                // order the host columns are written in.
                this.metadata.HostsCustomValues = record.GetCustomValues(from entry in this.hostEntries
                                                select entry.HostId());
            }
            // leaveOpen is true, so disposing this writer later leaves the caller's stream open.
            BinaryWriter binaryWriter = new BinaryWriter(stream, Encoding.UTF8, true);
            this.header.Write(binaryWriter);
            DeflateStream deflateStream = null;
            if (this.header.IsCompressed())
            {
                // When compressed, these two bytes go out uncompressed. The plain writer is then
                // flushed and disposed, and everything after is written through a DeflateStream
                // that also leaves the stream open.
                binaryWriter.Write(new byte[]
                {
                    120, 156
                });
                binaryWriter.Flush();
                binaryWriter.Dispose();
                deflateStream = new DeflateStream(stream, CompressionMode.Compress, true);
                binaryWriter = new BinaryWriter(deflateStream, Encoding.UTF8, true);
            }
            this.metadata.WriteMetaData(binaryWriter);
            binaryWriter.Write(this.checksum);
            binaryWriter.Write(this.hostEntries.Count);
            binaryWriter.Write(this.hopGroups.Count);
            foreach (HopGroup group in this.hopGroups)
            {
                binaryWriter.Write(group.HopCount());
                binaryWriter.Write(group.Start());
                binaryWriter.Write(group.End());
                // Each hop entry is an int index into hostEntries, taking 4 bytes. For example, a
                // group with HopCount 3 copies 12 bytes.
                byte[] groupBytes = new byte[group.HopCount() * 4];
                Buffer.BlockCopy(group.Entries().ToArray<int>(), 0, groupBytes, 0, groupBytes.Length);
                binaryWriter.Write(groupBytes);
            }
            // timestamps stays null when no samples were selected, and then the whole timestamp
            // block is omitted. For example, 5 timestamps write the count 4, followed by 40 bytes
            // of doubles.
            if (this.timestamps != null)
            {
                binaryWriter.Write(this.timestamps.Length - 1);
                byte[] timeBytes = new byte[this.timestamps.Length * 8];
                Buffer.BlockCopy(this.timestamps, 0, timeBytes, 0, timeBytes.Length);
                binaryWriter.Write(timeBytes);
            }
            foreach (HostEntry entry in this.hostEntries)
            {
                ExportEncoding.WriteString(binaryWriter, entry.Address());
                ExportEncoding.WriteString(binaryWriter, entry.PreferredName());
                ExportEncoding.WriteString(binaryWriter, entry.Key());
                binaryWriter.Write(entry.HopCount());
                binaryWriter.Write(entry.StartOffset());
                // The byte count comes from HopCount (2 bytes per short), so Values must hold at
                // least HopCount items, or BlockCopy throws.
                byte[] valueBytes = new byte[entry.HopCount() * 2];
                Buffer.BlockCopy(entry.Values().ToArray(), 0, valueBytes, 0, valueBytes.Length);
                binaryWriter.Write(valueBytes);
            }
            binaryWriter.Write(this.events.Count);
            foreach (EventEntry eventEntry in this.events)
            {
                ExportEncoding.WriteString(binaryWriter, eventEntry.Label());
                binaryWriter.Write(eventEntry.Index());
                binaryWriter.Write(eventEntry.Priority());
            }
            // Deltas go in a second pass after the events, in the same host order, with HopCount
            // shorts per host.
            foreach (HostEntry entry in this.hostEntries)
            {
                byte[] deltaBytes = new byte[entry.HopCount() * 2];
                Buffer.BlockCopy(entry.Deltas().ToArray(), 0, deltaBytes, 0, deltaBytes.Length);
                binaryWriter.Write(deltaBytes);
            }
            binaryWriter.Flush();
            binaryWriter.Dispose();
            // The deflate stream is disposed last so that its compressed data is finished after
            // the writer has flushed into it.
            deflateStream?.Dispose();
        }

        /// <summary>
        /// Fixed header: marker 255, a format string taken from resources, version 4.10, with
        /// compression enabled.
        /// </summary>
        private void CreateHeader()
        {
            ExportHeader header = new ExportHeader();
            header.SetMarker(byte.MaxValue);
            header.SetFormat(ErrorMessages.fO());
            header.SetVersion(4.10m);
            header.SetCompressed(true);
            this.header = header;
        }

        /// <summary>
        /// TimeZone comes from the base UTC offset in hours, which excludes daylight saving.
        /// TimeOffset is the current offset in minutes, which includes it; UTC+5:30 gives 330.
        /// TimeOfSave is the UTC time as an OLE date.
        /// </summary>
        private void CreateMetadata(Hosts hosts, StatisticKind platform, string os, string build)
        {
            DateTime now = DateTime.Now;
            this.metadata = new PPMetadata
            {
                Version = 1.00m,
                Platform = platform,
                OS = os,
                Build = build,
                OriginalTarget = hosts.TargetHost.AliasName,
                TargetIP = hosts.TargetHost.IPAddress.ToString(),
                TargetName = hosts.TargetHost.HostName,
                TimeZone = ErrorMessages.fq() + TimeZoneInfo.Local.BaseUtcOffset.TotalHours.ToString().Replace(ErrorMessages.p(), ErrorMessages.BA()),
                TimeOffset = (short)TimeZoneInfo.Local.GetUtcOffset(now).TotalMinutes,
                TimeOfSave = ExportEncoding.ToOleDate(DateTime.UtcNow),
                LatencyFractions = true
            };
        }

        private string FormatAddress(IPAddress address)
        {
            // Invalid addresses are written as a fixed resource string instead of their text.
            if (!AddressHelper.IsValidAddress(address))
            {
                return ErrorMessages.Bd();
            }
            return address.ToString();
        }

        private void CollectSamples(CollectorRecord record, int maxSamples, FocusRange focusRange = null)
        {
            // The three lists are recreated on each call, so stale groups, columns or events never
            // carry over.
            this.events = new List<EventEntry>();
            this.hostEntries = new List<HostEntry>();
            this.hopGroups = new List<HopGroup>();
            IEnumerable<RouteSample> source;
            if (focusRange != null)
            {
                source = record.GetSamplesInRange(focusRange, maxSamples);
                // Keeps only the newest maxSamples by skipping from the front. For example, 120
                // samples in range with a maximum of 100 skip the first 20. A maxSamples of 0 or
                // less keeps them all.
                if (maxSamples > 0 && source.Count<RouteSample>() > maxSamples)
                {
                    source = source.Skip(source.Count<RouteSample>() - maxSamples);
                }
            }
            else
            {
                source = record.GetNewestSamples(maxSamples);
            }
            if (source.Any<RouteSample>())
            {
                // One extra timestamp slot per sample for which IsPartial() holds, plus one for the very
                // first sample when it lacks one, matching the slots BuildHopGroups fills.
                int count = source.Count<RouteSample>() + source.Count((RouteSample sample) => sample.IsPartial());
                // Example: 10 samples, 2 of them partial, with the first not partial, give 10 + 2
                // + 1 = 13 slots.
                if (!source.First<RouteSample>().IsPartial())
                {
                    count++;
                }
                this.timestamps = new double[count];
                this.BuildHopGroups(record, source);
                // Events are gathered only when there are samples, so an empty export writes an
                // event count of 0.
                this.CollectComments(record);
            }
        }

        /// <summary>
        /// Exports each non-global comment as an event placed at a sample index. The index points
        /// into the store's whole sample list, not the selected subset.
        /// </summary>
        private void CollectComments(CollectorRecord record)
        {
            foreach (Comment comment in record.GetStore().Comments().FindAll((Comment item) => !item.IsGlobal()))
            {
                EventEntry eventEntry = new EventEntry();
                int index = record.GetStore().Samples().BinarySearch(comment.GetDate());
                if (index < 0)
                {
                    // A missed binary search returns the complement of the insertion point. For
                    // example, -4 becomes 3, the first sample later than the comment date.
                    index = ~index;
                }
                eventEntry.Index(index);
                eventEntry.Label(comment.GetText());
                this.events.Add(eventEntry);
            }
        }

        /// <summary>
        /// Only complete samples are used. position counts the column slots used so far, and
        /// timeIndex is the next free timestamp slot.
        /// </summary>
        private void BuildHopGroups(CollectorRecord record, IEnumerable<RouteSample> samples)
        {
            // Keys are host id plus an occurrence number, so a host seen twice on one route gets
            // two columns. RegisterHosts and AddSampleValues share this dictionary.
            Dictionary<string, int> entryIndexByKey = new Dictionary<string, int>(record.GetKnownHosts().Count);
            RouteSample previous = null;
            HopGroup group = null;
            int position = 0;
            int timeIndex = 0;
            foreach (RouteSample sample in samples)
            {
                if (sample.IsComplete())
                {
                    // A new group starts on the first complete sample, or whenever Route() differs
                    // from the previous complete sample's route by !=.
                    if (previous == null || sample.Route() != previous.Route())
                    {
                        ushort lastHop = sample.Route().Hosts().LastHopNumber;
                        HopGroup newGroup = new HopGroup();
                        newGroup.Start(position);
                        newGroup.HopCount(sample.Route().Hosts().LastHopNumber);
                        newGroup.Entries(new int[lastHop]);
                        group = newGroup;
                        this.hopGroups.Add(group);
                        // Columns registered here take the current position as StartOffset, before
                        // this sample's position is advanced.
                        this.RegisterHosts(record, sample, position, entryIndexByKey, record.GetStore(), group, lastHop);
                    }
                    // Samples for which IsPartial() holds, and the first sample, get an extra leading
                    // timestamp at GetTime() minus GetOffset(); after the first position this also consumes a
                    // position, leaving a gap.
                    if (sample.IsPartial() || timeIndex == 0)
                    {
                        this.timestamps[timeIndex] = ExportEncoding.ToOleDate(sample.GetTime() - sample.GetOffset());
                        timeIndex++;
                        if (position != 0)
                        {
                            position++;
                        }
                    }
                    // End is set to what position becomes after the increment below. For the first
                    // sample, End is 1 and position becomes 1.
                    group.End(position + 1);
                    this.timestamps[timeIndex] = ExportEncoding.ToOleDate(sample.GetTime());
                    timeIndex++;
                    position++;
                    // position is now one past this sample's slot, so AddSampleValues places the
                    // value at index position - 1.
                    this.AddSampleValues(sample, position, entryIndexByKey, record.GetStore(), record.GetKnownHosts());
                    previous = sample;
                }
            }
        }

        /// <summary>
        /// Walks hops 1 to lastHop and substitutes EmptyHost for any missing hop. It counts repeats
        /// of a host within this route to form the shared key. Each unseen key gets a new HostEntry
        /// at the end of hostEntries, and group.Entries records the column index for each hop.
        /// </summary>
        private void RegisterHosts(CollectorRecord record, RouteSample sample, int position, Dictionary<string, int> entryIndexByKey, BucketStore store, HopGroup group, ushort lastHop)
        {
            Dictionary<Host, int> occurrences = new Dictionary<Host, int>();
            for (int hop = 0; hop < lastHop; hop++)
            {
                Host host;
                if (!sample.Route().Hosts().TryGetHost((ushort)(hop + 1), out host))
                {
                    host = record.GetKnownHosts().EmptyHost;
                }
                int occurrence;
                if (occurrences.TryGetValue(host, out occurrence))
                {
                    occurrence++;
                }
                else
                {
                    occurrence = 1;
                }
                occurrences[host] = occurrence;
                string key = host.HostID.ToString() + ErrorMessages.BF() + occurrence.ToString();
                int entryIndex;
                if (!entryIndexByKey.TryGetValue(key, out entryIndex))
                {
                    // The exported key combines BitConverter hex strings of the HostID and of the
                    // record's hash code. It differs from the dictionary key.
                    string entryKey = ErrorMessages.fR() + BitConverter.ToString(BitConverter.GetBytes(host.HostID)).Replace(ErrorMessages.Bd(), string.Empty) + ErrorMessages.Bd() + BitConverter.ToString(BitConverter.GetBytes(record.GetHashCode())).Replace(ErrorMessages.Bd(), string.Empty);
                    entryIndex = this.hostEntries.Count;
                    entryIndexByKey.Add(key, entryIndex);
                    HostEntry entry = new HostEntry();
                    entry.HostId(host.HostID);
                    entry.Address(this.FormatAddress(host.IPAddress));
                    // The name is left empty for invalid addresses, matching FormatAddress's
                    // replacement of their address.
                    entry.PreferredName(!AddressHelper.IsValidAddress(host.IPAddress) ? string.Empty : host.PreferredName);
                    entry.Key(entryKey);
                    entry.StartOffset(position);
                    entry.Values(new List<short>(position));
                    entry.Deltas(new List<short>(position));
                    this.hostEntries.Add(entry);
                }
                group.Entries()[hop] = entryIndex;
            }
        }

        /// <summary>
        /// Rebuilds the same host-id/occurrence keys for the hosts in this sample's route to find
        /// their columns. A key that RegisterHosts never added makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private void AddSampleValues(RouteSample sample, int position, Dictionary<string, int> entryIndexByKey, BucketStore store, Hosts hosts)
        {
            Dictionary<Host, int> occurrences = new Dictionary<Host, int>();
            foreach (KeyValuePair<ushort, Host> keyValuePair in sample.Route().Hosts())
            {
                ushort hop = keyValuePair.Key;
                Host host = keyValuePair.Value;
                string key = string.Empty;
                int occurrence;
                if (occurrences.TryGetValue(host, out occurrence))
                {
                    occurrence++;
                }
                else
                {
                    occurrence = 1;
                }
                occurrences[host] = occurrence;
                key = host.HostID.ToString() + ErrorMessages.BF() + occurrence.ToString();
                float latency;
                if (!sample.Latencies().TryGetValue(hop, out latency))
                {
                    latency = FloatComparer.NoResponse;
                }
                HostEntry entry = this.hostEntries[entryIndexByKey[key]];
                // A column already reaching position means this slot is filled. For example,
                // StartOffset 2 with HopCount 3 at position 5 counts as filled. This is tolerated
                // only for EmptyHost.
                if (entry.HopCount() + entry.StartOffset() >= position)
                {
                    if (host != hosts.EmptyHost)
                    {
                        throw new ExportException(ErrorMessages.fr());
                    }
                }
                else
                {
                    // A sample for which IsPartial() holds past position 2 pads up to two slots back, then
                    // writes a GapMarker in the skipped slot so the gap shows in the column.
                    if (sample.IsPartial() && position > 2)
                    {
                        entry.PadValues(position - 2, ExportEncoding.Fillers.NoValue);
                        entry.Values().Add(ExportEncoding.ToShortLatency(FloatComparer.GapMarker));
                        // The gap marker's slot gets a zero delta, so Deltas stays as long as
                        // Values.
                        while (entry.Deltas().Count < entry.Values().Count)
                        {
                            entry.Deltas().Add(0);
                        }
                        // Direct Adds do not change HopCount, so every one of them is paired with
                        // an explicit increment.
                        entry.HopCount(entry.HopCount() + 1);
                    }
                    else
                    {
                        entry.PadValues(position - 1, ExportEncoding.Fillers.NoValue);
                        while (entry.Deltas().Count < entry.Values().Count)
                        {
                            entry.Deltas().Add(0);
                        }
                    }
                    short value = ExportEncoding.ToShortLatency(latency);
                    entry.Values().Add(value);
                    if (value >= 0)
                    {
                        // The delta stores the fraction dropped by ToShortLatency, times 10000. If
                        // 12.5 becomes 12, the delta is 5000. Negative values get 0.
                        short delta = (short)((latency - value) * 10000f);
                        entry.Deltas().Add(delta);
                    }
                    else
                    {
                        entry.Deltas().Add(0);
                    }
                    entry.HopCount(entry.HopCount() + 1);
                }
            }
        }

        private ExportHeader header;

        private PPMetadata metadata;

        private uint checksum;

        /// <summary>
        /// Each group's entries are indexes into hostEntries, so the order of that list must not
        /// change after RegisterHosts.
        /// </summary>
        private List<HopGroup> hopGroups;

        private double[] timestamps;

        private List<HostEntry> hostEntries;

        private List<EventEntry> events;
    }
}
