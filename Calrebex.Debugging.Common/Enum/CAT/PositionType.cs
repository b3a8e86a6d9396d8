namespace Calrebex.Debugging.Common.Enum.CAT
{
    /// <summary>
    /// 定位类型
    /// </summary>
    public enum PositionType
    {
        /// <summary>
        /// GPS与北斗
        /// </summary>
        GpsBeiDou,

        /// <summary>
        /// GPS与格洛纳斯
        /// </summary>
        GpsGlonass,

        /// <summary>
        /// GPS
        /// </summary>
        Gps,

        /// <summary>
        /// Beidou
        /// </summary>
        Beidou,

        /// <summary>
        /// Glonass
        /// </summary>
        Glonass,

        /// <summary>
        /// Galileo
        /// </summary>
        Galileo
    }
}
