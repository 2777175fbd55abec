/*
 * Two exceptions report failed privileged command runs: one keeps the authorization status the
 * launch returned, the other the tool's exit code, and both put that value and the command text
 * into the message.
 */
using System;
using Security;
namespace PingPlotter.Mac
{
	public class AuthExecuteStatusException : Exception
	{
		public AuthorizationStatus Status { get; private set; }
		public AuthExecuteStatusException(AuthorizationStatus status, string command)
			: base(String.Format("authorization status: {0}\ncommand: {1}", status, command))
		{
			Status = status;
		}
	}

	public class AuthExecuteBadReturnCodeException : Exception
	{
		public int ReturnCode { get; private set; }
		public AuthExecuteBadReturnCodeException(int returnCode, string command)
			: base(String.Format("return code: {0}\ncommand: {1}", returnCode, command))
		{
			ReturnCode = returnCode;
		}
	}
}
