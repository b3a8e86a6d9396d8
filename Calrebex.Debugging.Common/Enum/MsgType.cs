/*
 * Four message kinds numbered 0 to 3, with Default at 0.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum MsgType
    {
        Default,
        Error,
        Waring,
        Tooltip
    }
}
