/*
 * By declaration order, UnlockSleepLock is 0 and LockSleepLock is 1.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum SleepLockFuncType
    {
        UnlockSleepLock,
        LockSleepLock
    }
}
