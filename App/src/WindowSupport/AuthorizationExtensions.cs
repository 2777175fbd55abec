/*
 * Runs tools with administrator rights through a Security Authorization and turns failures into
 * exceptions. RunCommandLine and RunWithArguments both call RunWithPrivileges, which starts the
 * tool and then waits for a child process to learn its exit code. A cancelled authorization prompt
 * becomes OperationCanceledException.
 */
using System;
using System.Linq;
using Security;
using MagHub;

namespace WindowSupport
{
	static class AuthorizationExtensions
	{
		public static int RunCommandLine(this Authorization authorization, string commandLine, bool checkExitCode = true)
		{
			// Splitting on each single space means quotes do not group words and a double space
			// gives an empty argument.
			var parts = commandLine.Split ( new []{ ' ' } );
			var tool = parts[0];
			var arguments = parts.Skip ( 1 ).ToArray ();
			return RunWithPrivileges(authorization, tool, arguments, checkExitCode);
		}

		public static int RunWithArguments(this Authorization authorization, string tool, params string[] args)
		{
			return RunWithPrivileges(authorization, tool, args, true);
		}

		public static int RunWithPrivileges(this Authorization authorization, string tool, string[] arguments, bool checkExitCode = true)
		{
			AuthorizationStatus status = (AuthorizationStatus) authorization.ExecuteWithPrivileges ( tool, AuthorizationFlags.Defaults, arguments );
			if (status == AuthorizationStatus.Canceled) throw new OperationCanceledException ();
			if (status != AuthorizationStatus.Success) throw new PingPlotter.Mac.AuthExecuteStatusException ( status, string.Join ( Environment.NewLine, new [] { tool }.Concat ( arguments ) ) );
			int waitStatus;
			var pid = (int) PosixUtil.wait ( out waitStatus );
			var exitCode = PosixUtil.WEXITSTATUS ( waitStatus );
			// With the check on, a failed wait (pid -1), an abnormal end or a nonzero exit throws;
			// with it off, the raw exit code is returned.
			if (checkExitCode)
				if (pid == -1 | !PosixUtil.WIFEXITED ( waitStatus ) || PosixUtil.WEXITSTATUS ( waitStatus ) > 0)
					throw new PingPlotter.Mac.AuthExecuteBadReturnCodeException ( exitCode, string.Join ( Environment.NewLine, new [] { tool }.Concat ( arguments ) ) );
			return exitCode;
		}
	}
}
