/*
 * Holds a label, a host kind and an active flag in public fields, with no logic.
 */
namespace App.Archive
{
    public class Item
    {
        public string Label;
        public CloudSessions.Host Kind;
        public bool IsActive;
    }
}
