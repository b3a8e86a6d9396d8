/*
 * Five results numbered 0 to 4, with Success at 0 and DataLengthError at 4.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum StreamResultType
    {
        Success,
        StreamServerDisabled,
        StreamServerDisConnected,
        DataPushTimeout,
        DataLengthError
    }
}
