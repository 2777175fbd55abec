/*
 * Describes one exported host column: its address, display name, key and host id, plus a list of
 * short latency values and a parallel list of fractional deltas that begin at sample slot
 * StartOffset. HopCount is a separate counter, and the caller increments it on each direct append
 * to Values. PadValues keeps the counter in step while it fills. MetadataWriter sizes its byte
 * copies from HopCount, so HopCount must not exceed the lengths of the lists.
 */
using System.Collections.Generic;

namespace LatencyBuckets
{
    public class HostEntry
    {
        public string Address()
        {
            return this.address;
        }

        public void Address(string value)
        {
            this.address = value;
        }

        public string PreferredName()
        {
            return this.preferredName;
        }

        public void PreferredName(string value)
        {
            this.preferredName = value;
        }

        public string Key()
        {
            return this.key;
        }

        public void Key(string value)
        {
            this.key = value;
        }

        public int HostId()
        {
            return this.hostId;
        }

        public void HostId(int value)
        {
            this.hostId = value;
        }

        public int HopCount()
        {
            return this.hopCount;
        }

        public void HopCount(int value)
        {
            this.hopCount = value;
        }

        public int StartOffset()
        {
            return this.startOffset;
        }

        public void StartOffset(int value)
        {
            this.startOffset = value;
        }

        public List<short> Values()
        {
            return this.values;
        }

        public void Values(List<short> value)
        {
            this.values = value;
        }

        public List<short> Deltas()
        {
            return this.deltas;
        }

        public void Deltas(List<short> value)
        {
            this.deltas = value;
        }

        /// <summary>
        /// Appends filler until StartOffset plus the value count reaches length, incrementing
        /// HopCount once per filler. For example, StartOffset 3, two values and length 7 add two
        /// fillers. Values must be set beforehand, because the field starts as null.
        /// </summary>
        public void PadValues(int length, short filler)
        {
            while (this.Values().Count + this.StartOffset() < length)
            {
                this.Values().Add(filler);
                int count = this.HopCount();
                this.HopCount(count + 1);
            }
        }

        private string address = string.Empty;

        private string key;

        private int hopCount;

        private int hostId;

        private int startOffset;

        private List<short> values;

        private List<short> deltas;

        private string preferredName = string.Empty;
    }
}
