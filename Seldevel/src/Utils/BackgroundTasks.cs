using System;
using System.Threading.Tasks;

namespace Utils
{
	public static class BackgroundTasks
	{
		/// <summary>
		/// Lets the task run on unobserved; its failure goes to the handler.
		/// </summary>
		public static void Forget(Task task, Action<Exception> onError)
		{
			task.ContinueWith(t => onError(t.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
