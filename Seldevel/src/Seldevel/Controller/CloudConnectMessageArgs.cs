/*
 * Carries a message text, its MessageKind and an array of extra string arguments as a plain data
 * object; Args is stored by reference and may be null.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CloudConnectMessageArgs : ICloudConnectMessageArgs
	{
		private string message;

		private Collectors.MessageKind type;

		private string[] args;

		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

		public Collectors.MessageKind Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public string[] Args
		{
			get
			{
				return this.args;
			}
			set
			{
				this.args = value;
			}
		}
	}
}
