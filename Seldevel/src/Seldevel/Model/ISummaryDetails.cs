using System.Collections.Generic;
using System.ComponentModel;

using Remoting;

namespace Seldevel.Model
{
    /// <summary>
    /// Summary details that raise property change notices for bound views.
    /// </summary>
    [Contract(1)]
    public interface ISummaryDetails : INotifyPropertyChanged
    {
        [Member(1)]
        bool IsAllTargets { get; set; }
        [Member(2)]
        string UniqueID { get; set; }
        [Member(3)]
        string Name { get; set; }
        [Member(4)]
        int DbID { get; set; }
        [Member(5)]
        string ConfigurationID { get; set; }
        [Member(6)]
        List<ISummaryItem> Hosts { get; set; }
        /// <summary>
        /// Read-only and not Member-tagged.
        /// </summary>
        bool Deletable{ get; }
        /// <summary>
        /// A summary the user made, as opposed to the automatic one of all targets.
        /// </summary>
        bool Is1stClass { get; }
    }
}
