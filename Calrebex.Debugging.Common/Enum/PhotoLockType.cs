/*
 * By declaration order, Lock is 0 and Access is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum PhotoLockType
    {
        //上锁拍照
        Lock,
        //开锁拍照
        Access
    }
}
