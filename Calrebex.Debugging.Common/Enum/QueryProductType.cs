/*
 * By declaration order, NotSupportPid is 0 and SupportPid is 1.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum QueryProductType
    {
        NotSupportPid,
        SupportPid
    }
}
