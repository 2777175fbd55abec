using System;

namespace Collectors
{
    public static class ScalarConverter
    {
        /// <summary>
        /// Converts a value read from the database to T; null and DBNull give default(T), and a
        /// nullable T takes its underlying type.
        /// </summary>
        public static T ToValue<T>(object value)
        {
            if (value == null || value is DBNull)
                return default(T);
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
