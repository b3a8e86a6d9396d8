/*
 * By declaration order, ControlClose is 0 and ControlOpen is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum McuRfControl
    {
        //控制关闭
        ControlClose,
        //控制打开
        ControlOpen
    }
}
