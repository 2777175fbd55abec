/*
 * Computes a 32-bit hash of a string by XORing each character into a running value, then
 * multiplying.
 */
namespace Reporting
{
    internal sealed class Fnv1aHasher
    {
        internal static uint ComputeHash(string text)
        {
            uint hash = 0;
            // Null yields 0, while an empty string yields the starting constant.
            if (text != null)
            {
                hash = 2166136261;
                for (int i = 0; i < text.Length; ++i)
                {
                    hash = ((uint)text[i] ^ hash) * 16777619;
                }
            }
            return hash;
        }
    }
}
