/*
 * Uses the connection principal's identity name as the SignalR user id.
 */
using Microsoft.AspNetCore.SignalR;

namespace Notifications
{
	public class HubUserIdProvider : IUserIdProvider
	{
		public string GetUserId(HubConnectionContext connection)
		{
			//hooking back into identity
			return connection.User.Identity.Name;
		}
	}
}
