using System.Collections.Generic;
using System.IO;
using LatencyBuckets;

namespace Seldevel.ImportExport
{
    /// <summary>
    /// Export metadata: source platform, target and time zone of the recording, and the custom
    /// column values per host id.
    /// </summary>
    public class PPMetadata
    {
        public decimal Version { get; set; }

        public StatisticKind Platform { get; set; }

        public string OS { get; set; }

        public string Build { get; set; }

        public string OriginalTarget { get; set; }

        public string TargetIP { get; set; }

        public string TargetName { get; set; }

        public string TimeZone { get; set; }

        public short TimeOffset { get; set; }

        public double TimeOfSave { get; set; }

        public bool LatencyFractions { get; set; }

        public Dictionary<int, Dictionary<string, string>> HostsCustomValues { get; set; }

        /// <summary>
        /// The write order is the file format. A reader must read the same fields in the same order
        /// and types, so reordering breaks existing files.
        /// </summary>
        public void WriteMetaData(BinaryWriter writer)
        {
            // A decimal takes 16 bytes and the platform a 4-byte int.
            writer.Write(this.Version);
            writer.Write((int)this.Platform);
            global::A.ExportEncoding.WriteString(writer, this.OS);
            global::A.ExportEncoding.WriteString(writer, this.Build);
            global::A.ExportEncoding.WriteString(writer, this.OriginalTarget);
            global::A.ExportEncoding.WriteString(writer, this.TargetIP);
            global::A.ExportEncoding.WriteString(writer, this.TargetName);
            global::A.ExportEncoding.WriteString(writer, this.TimeZone);
            // The offset takes 2 bytes, the save time 8 and the flag 1.
            writer.Write(this.TimeOffset);
            writer.Write(this.TimeOfSave);
            writer.Write(this.LatencyFractions);
            // The count comes before the entries. A null map is written as 0 entries, so a reader
            // cannot tell null from empty.
            writer.Write(this.HostsCustomValues == null ? 0 : this.HostsCustomValues.Count);
            if (this.HostsCustomValues == null)
            {
                return;
            }
            foreach (KeyValuePair<int, Dictionary<string, string>> host in this.HostsCustomValues)
            {
                // Per host: its ID, its value count, then that many name and value string pairs.
                writer.Write(host.Key);
                writer.Write(host.Value.Count);
                foreach (KeyValuePair<string, string> value in host.Value)
                {
                    global::A.ExportEncoding.WriteString(writer, value.Key);
                    global::A.ExportEncoding.WriteString(writer, value.Value);
                }
            }
        }
    }
}
