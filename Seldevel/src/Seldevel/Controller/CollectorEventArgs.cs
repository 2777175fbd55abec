using System.Net;
using Seldevel.Model;
using Seldevel.Persistence;

namespace Seldevel.Controller
{
	/// <summary>
	/// The arguments a collector raises its events with.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CollectorStatusEventArgs : ICollectorStatusEventArgs
	{
		public string CollectorID { get; set; }
		public CollectorAction Action { get; set; }
		public CollectorStatus NewStatus { get; set; }
		public bool FirstTimeStarted { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CommentChangeArgs : ICommentChangeArgs
	{
		public IComment Comment { get; set; }
		public CommentAction Action { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class HostHasAlertChangedArgs : IHostHasAlertChangedArgs
	{
		public int HostID { get; set; }
		public bool HasAlert { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class TargetHostChangedArgs : ITargetHostChangedArgs
	{
		public string CollectorID { get; set; }
		public int HostID { get; set; }
		public IPAddress IPAddress { get; set; }
	}

	/// <summary>
	/// Old and new mode are both given, so a handler need not track the previous one.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SessionDynamicDnsModeChangedEventArgs : ISessionDynamicDnsModeChangedEventArgs
	{
		public DynamicDnsMode OldMode { get; set; }
		public DynamicDnsMode NewMode { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SessionPersistenceModeChangedEventArgs : ISessionPersistenceModeChangedEventArgs
	{
		public SessionPersistenceMode OldMode { get; set; }
		public SessionPersistenceMode NewMode { get; set; }
	}

	/// <summary>
	/// It has no members; raising the event is the whole message.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class HostNameResolutionArgs : IHostNameResolutionArgs
	{
	}
}
