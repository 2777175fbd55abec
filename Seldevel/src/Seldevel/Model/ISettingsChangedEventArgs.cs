/*
 * Names the collector and the configuration whose settings changed.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface ISettingsChangedEventArgs
    {
        [Member(1)] string CollectorID { get; set; }

        [Member(2)] string ConfigID { get; set; }
    }
}
