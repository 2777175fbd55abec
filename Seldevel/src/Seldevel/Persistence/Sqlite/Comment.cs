using System;
using Seldevel.Model;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// A comment at a point in time of a session, optionally tied to a route and sample. An id of 0
    /// means the comment has not been stored yet.
    /// </summary>
    public class Comment : IComment
    {
        private long id;
        private DateTime date;
        private string text;
        private long routeId;
        private long sampleId;
        private bool global;

        /// <summary>
        /// The id the cloud hub knows the comment by.
        /// </summary>
        public long ObjectID { get; set; }

        public long GetId()
        {
            return id;
        }

        public void SetId(long value)
        {
            id = value;
        }

        public DateTime GetDate()
        {
            return date;
        }

        public void SetDate(DateTime value)
        {
            date = value;
        }

        public string GetText()
        {
            return text;
        }

        public void SetText(string value)
        {
            text = value;
        }

        public long GetRouteId()
        {
            return routeId;
        }

        public void SetRouteId(long value)
        {
            routeId = value;
        }

        public long GetSampleId()
        {
            return sampleId;
        }

        public void SetSampleId(long value)
        {
            sampleId = value;
        }

        public bool IsGlobal()
        {
            return global;
        }

        public void SetGlobal(bool value)
        {
            global = value;
        }
    }
}
