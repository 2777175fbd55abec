/*
 * Plain data carriers: one configuration type holding three string identifiers, several event
 * argument types made only of settable properties, and one exception that takes just a message.
 * Each type implements an interface or extends a base type, and all carry the same ConstructClass
 * attribute. None of them contains logic or validation.
 */
using System;
using Remoting;
using Collectors;
using MagHubShared.Messaging.Messages.SentinelMessages;

namespace Seldevel.Controller
{
  /// <summary>
  /// Each property reads and writes its private field directly, so null or empty identifiers are
  /// stored exactly as given.
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class CloudConnectAgentConfig : ICloudConnectAgentConfig
  {
    private string _machineid;
    private string _agentname;
    private string _configlinkid;
    public string MachineID { get => _machineid; set => _machineid = value; }
    public string AgentName { get => _agentname; set => _agentname = value; }
    public string ConfigLinkID { get => _configlinkid; set => _configlinkid = value; }
  }

  /// <summary>
  /// Arguments on incoming message from maghub-beta.
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class MaghubBetaMessageReceivedArgs : IMaghubBetaMessageReceivedArgs
  {
    public string Message { get; set; }
    /// <summary>
    /// Disable is set independently of Message; nothing here ties the flag to the text.
    /// </summary>
    public bool Disable { get; set; }
  }

  /// <summary>
  /// Arguments on CloudConnect Status Changed
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class CloudConnectStatusChangedArgs : ICloudConnectStatusChangedArgs
  {
    public bool Enabled { get; set; }
  }

  /// <summary>
  /// Arguments on Agent Enablement Changed
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class AgentEnablementChangedArgs : IAgentEnablementChangedArgs
  {
    public bool Enabled { get; set; }
  }

  /// <summary>
  /// Arguments on receiving SessionRefused message
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class SessionRefusedArgs : ISessionRefusedArgs
  {
    public long SessionID { get; set; }
    public long SentinelID { get; set; }
    public SessionRefusedReason Reason { get; set; }
    public string Message { get; set; }
    /// <summary>
    /// An unset SessionLimit reads as 0, like any unassigned int property.
    /// </summary>
    public int SessionLimit { get; set; }
  }

  [ConstructClass(ConstructType.Random)]
  public class CloudConnectException : Exception
  {
    /// <summary>
    /// Only a message constructor exists, so no inner exception can be passed through this type.
    /// </summary>
    public CloudConnectException(string message) : base(message) { }
  }

  /// <summary>
  /// Arguments for various events
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class VersionUpdateArgs : UpdateEventArgs
  {
    public string Version { get; set; }
    /// <summary>
    /// Assigning an array stores a reference to it, so later changes to the caller's array show
    /// through FileBytes.
    /// </summary>
    public byte[] FileBytes { get; set; }
  }
  [ConstructClass(ConstructType.Random)]
  public class CloudConnectDeactivatedArgs : DeactivationEventArgs
  {
    /// <summary>
    /// An unset ShouldUninstall reads as false.
    /// </summary>
    public bool ShouldUninstall { get; set; }
  }
  [ConstructClass(ConstructType.Random)]
  public class SendSupportTicketArgs : SupportTicketArgsBase
  {
    public string Name { get; set; }
    public string Email { get; set; }
    public string ProblemStatement { get; set; }
    public string WebClientLog { get; set; }
    public string Source { get; set; }
  }

  [ConstructClass(ConstructType.Random)]
  public class SidekickDiscoveryProgressUpdateArgs : ProgressEventArgs
  {
    public string Message { get; set; }
  }

  [ConstructClass(ConstructType.Random)]
  public class SidekickCommandCompletedArgs : ISidekickCommandCompletedArgs
  {
    public string Command { get; set; }
    /// <summary>
    /// The result is kept as a raw string; nothing here parses or checks it as JSON.
    /// </summary>
    public string ResultJSON { get; set; }
  }
  
  /// <summary>
  /// Declares no members of its own, so only its type and interface carry meaning.
  /// </summary>
  [ConstructClass(ConstructType.Random)]
  public class CloudConnectAccountUpdatedDelegateArgs : ICloudConnectAccountUpdatedDelegateArgs
  {
  }
}
