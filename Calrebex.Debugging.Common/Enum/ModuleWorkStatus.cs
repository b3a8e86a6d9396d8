/*
 * Three states numbered 0 to 2, from Unbound first to BindedConnected last.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum ModuleWorkStatus
    {
        Unbound,
        BindUnconnect,
        BindedConnected
    }
}
