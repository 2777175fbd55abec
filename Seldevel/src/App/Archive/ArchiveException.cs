/*
 * Exception thrown by archive reads when an entry fails its hash check or comes back empty.
 */
using System;

namespace App.Archive
{
	public class ArchiveException : Exception
	{
		public ArchiveException(string message) : base(message)
		{
		}
	}
}
