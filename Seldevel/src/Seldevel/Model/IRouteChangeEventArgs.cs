/*
 * Names the collection whose route changed and lists its host IDs as ints.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IRouteChangeEventArgs
    {
        [Member(1)]
        string CollectionID { get; set; }

        [Member(2)]
        int[] HostIDs { get; set; }
    }
}
