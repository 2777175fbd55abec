/*
 * Holds the saved settings of one target as an XML-serializable record. Each property wraps a
 * private field and maps to an XML attribute, with the attribute name given in its XmlAttribute.
 * TimeGraphs is the only nested element: a TimeGraphs list with TimeGraph items. The paused state
 * has two routes to one field, the TargetPaused property and the GetPaused and SetPaused methods.
 * GetUniqueKey turns UniqueId into a string key through Fnv1aHasher.
 */
using A;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace App.Archive
{
	public class TargetConfig
	{
    private string targetName;
    [XmlAttribute("TargetName")]
    public string TargetName {
			get { return targetName; }
			set { targetName = value; }
		}

    private string targetIP;
		/// <summary>
		/// The XML name is "IP", not the property name, so renaming Ip keeps old files readable,
		/// but changing this string does not.
		/// </summary>
		[XmlAttribute ("IP")]
		public string Ip {
			get { return targetIP; }
			set { targetIP = value; }
		}

    private string targetDNS;
    [XmlAttribute ("DNS")]
		public string Dns {
			get { return targetDNS; }
			set { targetDNS = value; }
		}

    private int traceCount;
		/// <summary>
		/// Value type: a missing attribute leaves 0, and a non-numeric attribute value makes
		/// XmlSerializer fail the whole read.
		/// </summary>
		[XmlAttribute ("TraceCount")]
		public int TraceCount {
			get { return traceCount; }
			set { traceCount = value; }
		}

    private string focusPeriod;
		[XmlAttribute ("FocusPeriod")]
		public string FocusPeriod {
			get { return focusPeriod; }
			set { focusPeriod = value; }
		}

    private int traceInterval;
		[XmlAttribute ("TraceInterval")]
		public int TraceInterval {
			get { return traceInterval; }
			set { traceInterval = value; }
		}

    private string uniqueSaveName;
		[XmlAttribute ("UniqueSaveName")]
		public string UniqueSaveName {
			get { return uniqueSaveName; }
			set { uniqueSaveName = value; }
		}

    private string configJSON;
		/// <summary>
		/// The attribute is named "Config" even though the backing field is configJSON; the text is
		/// stored as one escaped attribute string.
		/// </summary>
		[XmlAttribute("Config")]
		public string Config
		{
			get { return configJSON; }
			set { configJSON = value; }
		}

    private string uniqueID;
		[XmlAttribute ("UniqueID")]
		public string UniqueId {
			get { return uniqueID; }
			set { uniqueID = value; }
		}

		/// <summary>
		/// GetPaused and SetPaused read and write the serialized TargetPaused flag.
		/// </summary>
		public bool GetPaused()
		{
			return targetPaused;
		}

		public void SetPaused(bool paused)
		{
			targetPaused = paused;
		}

    /// <summary>
    /// One field backs both the TargetPaused property and the Get/SetPaused methods, so either
    /// route changes the serialized flag.
    /// </summary>
    private bool targetPaused;
		[XmlAttribute ("TargetPaused")]
    public bool TargetPaused {
			get { return targetPaused; }
			set { targetPaused = value; }
		}

    private string workspaceDataFile;
		[XmlAttribute ("WorkspaceDataFile")]
		public string WorkspaceDataFile
		{
			get { return workspaceDataFile; }
			set { workspaceDataFile = value; }
		}

    private string targetSpecificAlerts;
		[XmlAttribute ("TargetSpecificAlerts")]
		public string TargetSpecificAlerts {
			get { return targetSpecificAlerts; }
			set { targetSpecificAlerts = value; }
		}

    /// <summary>
    /// There is no initializer, so the list stays null unless it is set or deserialized from a
    /// TimeGraphs element.
    /// </summary>
    private List<TimeGraphState> timeGraphStates;
		[XmlArray("TimeGraphs")] 
		[XmlArrayItem("TimeGraph")]
		public List<TimeGraphState> TimeGraphs
		{
			get { return timeGraphStates; }
			set { timeGraphStates = value; }
		}

		/// <summary>
		/// Key derived from UniqueId through Fnv1aHasher.ComputeHash; a null UniqueId gives 0.
		/// </summary>
		public string GetUniqueKey()
		{
			return Reporting.Fnv1aHasher.ComputeHash(UniqueId).ToString();
		}
	}
	
}
