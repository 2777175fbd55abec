using System;
using Seldevel.Common;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The time window of a chart: the data range it may show, the range it shows (its view end
    /// and view period) and the focus period within it. In Follow mode the view ends at the data
    /// end unless a view end is set.
    /// </summary>
    public class ChartWindow
    {
        public enum RangeMode
        {
            Follow,
            Fixed
        }

        internal TimeSpan FocusPeriod { get; private set; }
        internal TimeSpan ViewPeriod { get; private set; }
        internal TimeSpan GraphPeriod { get; private set; }
        internal DateTime DataStart { get; private set; }
        internal DateTime DataEnd { get; private set; }
        internal DateTime FocusEnd { get; private set; }
        internal DateTime ViewEnd { get; private set; }
        internal RangeMode Mode { get; private set; } = RangeMode.Fixed;
        internal bool AutoRefresh { get; private set; }

        public void SetFocusPeriod(TimeSpan focusPeriod) { FocusPeriod = focusPeriod; }

        public void SetViewPeriod(TimeSpan viewPeriod) { ViewPeriod = viewPeriod; }

        public void SetGraphPeriod(TimeSpan graphPeriod) { GraphPeriod = graphPeriod; }

        public void SetDataStart(DateTime dataStart) { DataStart = dataStart; }

        public void SetDataEnd(DateTime dataEnd) { DataEnd = dataEnd; }

        public void SetFocusEnd(DateTime focusEnd) { FocusEnd = focusEnd; }

        public void SetViewEnd(DateTime viewEnd) { ViewEnd = viewEnd; }

        public void SetMode(RangeMode mode) { Mode = mode; }

        public void SetAutoRefresh(bool autoRefresh) { AutoRefresh = autoRefresh; }

        /// <summary>
        /// The range shown: the view period up to the view end.
        /// </summary>
        public IDateTimeRange GetViewRange()
        {
            DateTime end = ViewEnd != default(DateTime) ? ViewEnd : DataEnd;
            return new DateTimeRange(end - ViewPeriod, end);
        }
    }
}
