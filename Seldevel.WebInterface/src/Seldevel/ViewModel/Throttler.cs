using System;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// Runs view updates through the given scheduler (action, delay).
    /// </summary>
    public class Throttler
    {
        private readonly Action<Action, TimeSpan?> schedule;

        public Throttler(Action<Action, TimeSpan?> schedule)
        {
            this.schedule = schedule;
        }
    }
}
