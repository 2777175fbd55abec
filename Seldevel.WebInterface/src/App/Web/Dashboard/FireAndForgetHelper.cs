using System;
using System.Threading.Tasks;

namespace App.Web.Dashboard
{
    /// <summary>
    /// Lets a task run on without being awaited; a fault is handed to the handler instead of being
    /// lost.
    /// </summary>
    public static class FireAndForgetHelper
    {
        public static void Forget(Task task, Action<Exception> handler)
        {
            task.ContinueWith(t => handler(t.Exception.InnerException ?? t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
