using System;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The time window a grid's statistics cover, as its chart window gives it. A following
    /// window has no task period (zero): it covers the latest data.
    /// </summary>
    public class Schedule
    {
        private readonly ChartWindow window;
        private readonly Func<int> series;

        public Schedule(ChartWindow window, Func<int> series)
        {
            this.window = window;
            this.series = series;
        }

        public TimeSpan GetInterval()
        {
            return window.ViewPeriod;
        }

        public void SetInterval(TimeSpan interval)
        {
            window.SetViewPeriod(interval);
        }

        public DateTime GetStart()
        {
            return window.GetViewRange().Start;
        }

        public DateTime GetEnd()
        {
            return window.GetViewRange().End;
        }

        public TimeSpan GetTaskPeriod()
        {
            return window.Mode == ChartWindow.RangeMode.Follow ? TimeSpan.Zero : window.ViewPeriod;
        }

        /// <summary>
        /// The number of focus periods the interval holds (the graph's columns); 1 without a focus
        /// period.
        /// </summary>
        public int GetColumns()
        {
            return window.FocusPeriod.Ticks > 0 ? (int)Math.Ceiling((double)window.ViewPeriod.Ticks / window.FocusPeriod.Ticks) : 1;
        }

        /// <summary>
        /// The number of hosts drawn (the graph's series).
        /// </summary>
        public int GetSeries()
        {
            return series();
        }
    }
}
