using System.Threading;
using Events;

namespace Seldevel.Model
{
	/// <summary>
	/// Progress of one long job, known by its loader ID; Cancel asks the job to stop.
	/// </summary>
	public class ProgressInfo : IProgressInfo
	{
		public event ProgressChangedHandler ProgressChanged;

		public ProgressInfo(string loaderID)
		{
			LoaderID = loaderID;
		}

		public string ContractID { get; set; }

		public string LoaderID { get; }

		public CancellationTokenSource CancelTokenSource { get; } = new CancellationTokenSource();

		public void Cancel()
		{
			CancelTokenSource.Cancel();
		}

		public void UpdateProgress(float progressPercent, string statusMessage)
		{
			ProgressChanged?.Invoke(new ProgressChangedEventArgs { ProgressPercent = progressPercent, StatusMessage = statusMessage });
		}

		private class ProgressChangedEventArgs : IProgressChangedEventArgs
		{
			public float ProgressPercent { get; set; }

			public string StatusMessage { get; set; }
		}
	}
}
