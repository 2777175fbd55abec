/*
 * Defines two exception types that add nothing to CloudConnectException but a message constructor,
 * so callers can catch each kind separately.
 */
using Seldevel.Controller;

namespace Seldevel.Settings
{
    public class CloudConnectConfigException : CloudConnectException
    {
        public CloudConnectConfigException(string message)
            : base(message)
        {
        }
    }

    public class CloudConnectLicenseException : CloudConnectException
    {
        public CloudConnectLicenseException(string message)
            : base(message)
        {
        }
    }
}
