/*
 * By declaration order, Play is 0 and Pause is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// 播放/暂停(0/1)
    /// </summary>
    public enum PlayStatus
    {
        Play,
        Pause
    }
}
