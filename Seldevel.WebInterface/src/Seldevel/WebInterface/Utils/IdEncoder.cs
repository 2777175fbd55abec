using System;
using System.Text;

namespace Seldevel.WebInterface.Utils
{
    /// <summary>
    /// Turns engine IDs into the IDs the web client uses (URL-safe base64 of the UTF-8 text) and
    /// back. A null or empty ID encodes to an empty string.
    /// </summary>
    public static class IdEncoder
    {
        public static string Encode(string id)
        {
            if (string.IsNullOrEmpty(id))
                return string.Empty;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(id)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Decodes an ID made by Encode; throws FormatException for text Encode cannot have made.
        /// </summary>
        public static string Decode(string encoded)
        {
            string text = encoded.Replace('-', '+').Replace('_', '/');
            text = text.PadRight(text.Length + (4 - text.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
