using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using LatencyBuckets;
using Seldevel.ImportExport;
using Seldevel.Model;

namespace CloudSessions
{
	/// <summary>
	/// Reads a PP2 file as MetadataWriter writes it: the header, the metadata, the hop groups, the
	/// time of each position, the host columns and the comments. Position p has the time times[p]; a
	/// host column holds the value of position StartOffset + i + 1 at index i. A position whose
	/// values are the gap marker starts a gap: the sample after it follows the gap.
	/// </summary>
	internal class MetadataReader
	{
		private class Column
		{
			public string Address;
			public string Name;
			public int StartOffset;
			public short[] Values;
			public short[] Deltas;

			public bool TryGet(int position, out short value, out short delta)
			{
				int index = position - StartOffset - 1;
				bool held = index >= 0 && index < Values.Length;
				value = held ? Values[index] : (short)0;
				delta = held ? Deltas[index] : (short)0;
				return held;
			}
		}

		private static readonly short Filler = global::A.ExportEncoding.ToShortLatency(Collectors.FloatComparer.NoValue);
		private static readonly short GapMarker = global::A.ExportEncoding.ToShortLatency(Collectors.FloatComparer.GapMarker);

		private readonly List<Tuple<int, int, int[]>> groups = new List<Tuple<int, int, int[]>>();
		private readonly Column[] columns;
		private readonly DateTime[] times = new DateTime[0];

		public PPMetadata Metadata { get; } = new PPMetadata();

		/// <summary>
		/// The comments: the index of the sample each is placed at, and its text.
		/// </summary>
		public List<Tuple<int, string>> Comments { get; } = new List<Tuple<int, string>>();

		public MetadataReader(byte[] file)
		{
			var reader = new BinaryReader(new MemoryStream(file), Encoding.UTF8);
			reader.ReadByte();
			reader.ReadString();
			reader.ReadDecimal();
			if (reader.ReadBoolean())
			{
				reader.ReadBytes(2);
				reader = new BinaryReader(new DeflateStream(reader.BaseStream, CompressionMode.Decompress), Encoding.UTF8);
			}
			ReadMetadata(reader);
			reader.ReadUInt32();
			int columnCount = reader.ReadInt32();
			for (int g = reader.ReadInt32(); g > 0; g--)
			{
				int hopCount = reader.ReadInt32();
				int start = reader.ReadInt32();
				int end = reader.ReadInt32();
				groups.Add(Tuple.Create(start, end, Enumerable.Range(0, hopCount).Select(h => reader.ReadInt32()).ToArray()));
			}
			if (groups.Count > 0)
				times = Enumerable.Range(0, reader.ReadInt32() + 1).Select(i => DateTime.SpecifyKind(DateTime.FromOADate(reader.ReadDouble()), DateTimeKind.Utc)).ToArray();
			columns = new Column[columnCount];
			for (int c = 0; c < columnCount; c++)
			{
				columns[c] = new Column { Address = reader.ReadString(), Name = reader.ReadString() };
				reader.ReadString();
				int count = reader.ReadInt32();
				columns[c].StartOffset = reader.ReadInt32();
				columns[c].Values = Enumerable.Range(0, count).Select(i => reader.ReadInt16()).ToArray();
			}
			for (int e = reader.ReadInt32(); e > 0; e--)
			{
				string label = reader.ReadString();
				Comments.Add(Tuple.Create(reader.ReadInt32(), label));
				reader.ReadInt32();
			}
			foreach (Column column in columns)
				column.Deltas = Enumerable.Range(0, column.Values.Length).Select(i => reader.ReadInt16()).ToArray();
		}

		/// <summary>
		/// The samples in time order, their hosts added to hosts; the shared empty host stands for
		/// hops without an address.
		/// </summary>
		public List<RouteSample> ReadSamples(Hosts hosts)
		{
			var samples = new List<RouteSample>();
			Host[] columnHosts = columns.Select(c => IPAddress.TryParse(c.Address, out IPAddress ip) ? hosts.GetOrAddHost(null, c.Name, ip, null, null) : hosts.EmptyHost).ToArray();
			foreach (Tuple<int, int, int[]> group in groups)
				ReadGroup(group.Item1, group.Item2, group.Item3.Select(c => columns[c]).ToArray(), group.Item3.Select(c => columnHosts[c]).ToArray(), samples);
			return samples;
		}

		private void ReadMetadata(BinaryReader reader)
		{
			Metadata.Version = reader.ReadDecimal();
			Metadata.Platform = (StatisticKind)reader.ReadInt32();
			Metadata.OS = reader.ReadString();
			Metadata.Build = reader.ReadString();
			Metadata.OriginalTarget = reader.ReadString();
			Metadata.TargetIP = reader.ReadString();
			Metadata.TargetName = reader.ReadString();
			Metadata.TimeZone = reader.ReadString();
			Metadata.TimeOffset = reader.ReadInt16();
			Metadata.TimeOfSave = reader.ReadDouble();
			Metadata.LatencyFractions = reader.ReadBoolean();
			Metadata.HostsCustomValues = new Dictionary<int, Dictionary<string, string>>();
			for (int h = reader.ReadInt32(); h > 0; h--)
			{
				int hostID = reader.ReadInt32();
				var values = new Dictionary<string, string>();
				for (int v = reader.ReadInt32(); v > 0; v--)
					values[reader.ReadString()] = reader.ReadString();
				Metadata.HostsCustomValues[hostID] = values;
			}
		}

		/// <summary>
		/// The samples of the positions after start up to end, on the route of the group's hosts.
		/// </summary>
		private void ReadGroup(int start, int end, Column[] hops, Host[] hopHosts, List<RouteSample> samples)
		{
			var route = new Metric(hopHosts);
			bool afterGap = start == 0;
			for (int position = start + 1; position <= end && position < times.Length; position++)
			{
				var sample = new RouteSample(route);
				bool gap = false;
				for (ushort hop = 1; hop <= hops.Length; hop++)
				{
					short value, delta;
					if (!hops[hop - 1].TryGet(position, out value, out delta) || value == Filler)
						continue;
					gap |= value == GapMarker;
					sample.Latencies()[hop] = value >= 0 ? value + delta / 10000f : value;
				}
				if (gap)
				{
					afterGap = true;
					continue;
				}
				sample.SetTime(times[position]);
				sample.SetOffset(times[position] - times[position - 1]);
				sample.SetAfterGap(afterGap);
				afterGap = false;
				samples.Add(sample);
			}
		}
	}
}
