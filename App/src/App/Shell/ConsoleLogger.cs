/*
 * Writes console lines that begin with the local time formatted by a string-table pattern. The
 * params overload formats the message with objs.
 */
using App.Strings;
using System;

namespace App.Shell
{
	public class ConsoleLogger
	{
		public static void Log(string message)
		{
			Console.WriteLine(DateTime.Now.ToString(StringTable.u()) + message);
		}

		public static void Log(string message, params object[] objs)
		{
			Console.WriteLine(DateTime.Now.ToString(StringTable.u()) + message, objs);
		}
	}
}
