/*
 * Typed access to one route host's statistics: values are read and written through either a
 * CloudSessions.HostStatColumn<T> or an IHostStatDef.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IRouteHostStat
    {
        #region Public Methods

        /// <summary>
        /// When the caller omits defaultValue it is default(T), for example 0 for int or null for
        /// string.
        /// </summary>
        T GetValue<T>(CloudSessions.HostStatColumn<T> columnType, T defaultValue = default(T));

        T GetValue<T>(IHostStatDef columnType, T defaultValue = default(T));

        void SetValue<T>(CloudSessions.HostStatColumn<T> columnType, T value);

        void SetValue(IHostStatDef columnType, object value);

        void ClearStats();

        #endregion Public Methods
    }
}
