using System.Collections.Generic;
using Seldevel.Common;
using Seldevel.Model;
using Seldevel.Settings;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The chart renderers of a route, one per host.
    /// </summary>
    public class ImageRenderer
    {
        private readonly Dictionary<int, TargetRenderer> renderers = new Dictionary<int, TargetRenderer>();

        /// <summary>
        /// The host's renderer, or null when it has none yet.
        /// </summary>
        public TargetRenderer GetRenderer(IHost host)
        {
            TargetRenderer renderer;
            return renderers.TryGetValue(host.HostID, out renderer) ? renderer : null;
        }

        public TargetRenderer CreateRenderer(IHost host, DisplaySettings displaySettings)
        {
            return renderers[host.HostID] = new TargetRenderer(host, displaySettings);
        }
    }

    /// <summary>
    /// How one host's chart is drawn: its time range, height and whether it is shown.
    /// </summary>
    public class TargetRenderer
    {
        public TargetRenderer(IHost host, DisplaySettings displaySettings)
        {
            Host = host;
            DisplaySettings = displaySettings;
        }

        internal IHost Host { get; }
        internal DisplaySettings DisplaySettings { get; }
        internal IDateTimeRange Range { get; private set; }
        internal int Height { get; private set; }
        internal bool Visible { get; private set; }

        public void SetRange(IDateTimeRange range) { Range = range; }

        public void SetHeight(int height) { Height = height; }

        public void SetVisible(bool visible) { Visible = visible; }
    }
}
