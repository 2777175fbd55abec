/*
 * A message text with its MessageKind and an array of string arguments.
 */
using System;
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICloudConnectMessageArgs
	{
		[Member(1)]
		string Message { get; set; }
		[Member(2)]
		Collectors.MessageKind Type { get; set; }
		[Member(3)]
		string[] Args { get; set; }
	}
}
