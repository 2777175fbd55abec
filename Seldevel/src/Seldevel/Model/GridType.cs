/*
 * Bit flags for grid kinds that can be combined; for example, SingleTarget | Summary is 3.
 */
using System;

namespace Seldevel.Model
{
    [Flags]
    public enum GridType
    {
        None = 0,
        SingleTarget = 1,        
        Summary = 2,
        Prompt = 4
    }
}
