/*
 * A target host as ID, IP address, hostname and alias; only these four carry Member numbers, and
 * the display names and helper methods carry none.
 */
using System.Net;

using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IHost
    {
        [Member(1)]
        [Reporting.TemplateField]
        int HostID { get; set; }

        [Member(2)]
        IPAddress IPAddress { get; set; }

        [Member(3)]
        string HostName { get; set; }

        [Member(4)]
        string AliasName { get; set; }

        string PreferredName { get; }

        string FullDisplayName { get; }

        string ToText();

        bool IsEmpty();
    }
}
