namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Values are pinned to 7 (0x07) and 17 (0x11); 0 is not a member.
    /// </summary>
    public enum DataType
    {
        Ordinary = 7, //0x07
        Statistic = 17 //0x11 统计类数据
    }
}
