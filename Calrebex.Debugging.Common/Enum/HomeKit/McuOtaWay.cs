using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    public enum McuOtaWay
    {
        /// <summary>
        /// 有储存缓存
        /// </summary>
        HaveStorageCache,

        /// <summary>
        /// 无储存缓存
        /// </summary>
        NoStorageCache,
        /// <summary>
        /// None is 2 and last, so HaveStorageCache is the default value.
        /// </summary>
        None
    }
}
