/*
 * What to do with a comment; None is 0 and so is the default value.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public enum CommentAction
    {
        None,
        Update,
        Create,
        Delete
    }
}
