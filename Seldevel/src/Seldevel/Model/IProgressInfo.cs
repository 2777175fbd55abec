/*
 * Handle on a running job: a progress event, a contract ID, a loader ID and Cancel.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IProgressInfo
    {
        event Events.ProgressChangedHandler ProgressChanged;

        [Member(1)]
        string ContractID { get; set; }

        string LoaderID { get; }

        void Cancel();
    }
}
