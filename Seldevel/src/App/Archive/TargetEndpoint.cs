/*
 * XML-serializable record linking a target ID to a host ID and an IP, each stored as an attribute.
 */
using System.Xml.Serialization;

namespace App.Archive {
public class TargetEndpoint {
    [XmlAttribute("TargetID")]
		public string TargetId {
			get; set;
		}

		[XmlAttribute("HostID")]
		public string HostId {
			get; set;
		}

		[XmlAttribute("IP")]
		public string Ip {
			get; set;
		}

	}
}
