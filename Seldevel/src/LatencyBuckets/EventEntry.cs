/*
 * Holds one event marker's label, sample index and priority, read and set through paired
 * same-named methods rather than properties.
 */
using System;

namespace LatencyBuckets
{
    public class EventEntry
    {
        public string Label()
        {
            return this.label;
        }

        public void Label(string value)
        {
            this.label = value;
        }

        public int Index()
        {
            return this.index;
        }

        public void Index(int value)
        {
            this.index = value;
        }

        public int Priority()
        {
            return this.priority;
        }

        public void Priority(int value)
        {
            this.priority = value;
        }

        /// <summary>
        /// New entries start with an empty label, index 0 and priority -1. MetadataWriter sets only
        /// the index and the label, so exported events keep priority -1.
        /// </summary>
        public EventEntry()
        {
            this.Label(string.Empty);
            this.Index(0);
            this.Priority(-1);
        }

        private string label;

        private int index;

        private int priority;
    }
}
