// Stand-in for macOS Launch Services (CoreServices): the default handlers are kept in this process only.
using System.Collections.Generic;

namespace CoreServices
{
	public enum LSRoles : uint
	{
		All = 0xFFFFFFFF
	}

	public static class LaunchServices
	{
		static readonly Dictionary<(string, LSRoles), string> handlers = new Dictionary<(string, LSRoles), string>();

		public static string GetDefaultRoleHandlerForContentType(string contentType, LSRoles roles)
		{
			lock (handlers)
				return handlers.TryGetValue((contentType, roles), out string bundleId) ? bundleId : null;
		}

		public static void SetDefaultRoleHandlerForContentType(string contentType, string handlerBundleId, LSRoles roles)
		{
			lock (handlers)
				handlers[(contentType, roles)] = handlerBundleId;
		}
	}
}
