/*
 * Four events numbered 0 to 3, with Disarm at 0.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum SecurityEventType
    {
        Disarm,
        EnterTheDefense,
        ExistIgnoreEvents,
        CountdownStarts
    }
}
