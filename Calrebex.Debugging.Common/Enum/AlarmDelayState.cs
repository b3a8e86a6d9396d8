/*
 * Two states numbered by declaration order: DelayInArming is 0, NoArmingDelay is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum AlarmDelayState
    {
        DelayInArming,
        NoArmingDelay
    }
}
