/*
 * Into is explicitly 1 and Out follows as 2, so 0 has no name.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum RfControllStates
    {
        //进入
        Into = 1,
        //退出
        Out
   
    }
}
