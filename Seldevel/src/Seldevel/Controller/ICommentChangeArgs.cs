/*
 * Carries a comment together with the action applied to it.
 */
using System;
using Remoting;
using Seldevel.Model;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICommentChangeArgs
	{
		[Member(1)]
		IComment Comment { get; set; }
		[Member(2)]
		CommentAction Action { get; set; }
	}
}
