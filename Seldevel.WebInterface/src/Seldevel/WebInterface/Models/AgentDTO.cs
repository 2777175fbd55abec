using NJsonSchema;
using System.ComponentModel.DataAnnotations;
using System.Net.NetworkInformation;
using Seldevel.Settings;
using Seldevel.Settings.Server;
using Seldevel.Utils;

namespace Seldevel.WebInterface.Models
{
    /// <summary>
    /// Carries an agent's identifier and its trace count to the dashboard. The setters are public
    /// so serializers can populate it.
    /// </summary>
    public class AgentDTO
    {
        private string sentinelId;
        private int traceCount;

        public string SentinelId
        {
            get
            {
                return sentinelId;
            }
            set
            {
                sentinelId = value;
            }
        }

        public int TraceCount
        {
            get
            {
                return traceCount;
            }
            set
            {
                traceCount = value;
            }
        }

        public AgentDTO(string sentinelId, int traceCount)
        {
            SentinelId = sentinelId;
            TraceCount = traceCount;
        }
    }
}
