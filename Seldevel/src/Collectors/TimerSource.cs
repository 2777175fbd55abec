using System.Threading;

namespace Collectors
{
	/// <summary>
	/// The clock of the engine's background cleaner: Tick wakes it early, Cancellation ends it.
	/// </summary>
	internal class TimerSource
	{
		public CancellationTokenSource Cancellation { get; } = new CancellationTokenSource();

		public AutoResetEvent Tick { get; } = new AutoResetEvent(false);

		/// <summary>
		/// Ends the cleaner: cancels, then wakes it so it sees the cancellation at once.
		/// </summary>
		public void Stop()
		{
			Cancellation.Cancel();
			Tick.Set();
		}
	}
}
