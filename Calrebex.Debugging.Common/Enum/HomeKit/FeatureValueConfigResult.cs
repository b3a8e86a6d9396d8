using System;

namespace Calrebex.Debugging.Common.Enum.HomeKit
{
    /// <summary>
    /// 配置特征值结果
    /// </summary>
    public enum FeatureValueConfigResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success=0,

        /// <summary>
        /// 未找到对应序列号（唯一值）
        /// </summary>
        NotFindSerial,

        /// <summary>
        /// 未找到对应mark值
        /// </summary>
        NotFindMark,

        /// <summary>
        /// 不支持的参数类型
        /// </summary>
        NotSupportType,

        /// <summary>
        /// 参数对应值错误
        /// </summary>
        ValueWrong,

        /// <summary>
        /// 参数错误
        /// </summary>
        ParasError,

        /// <summary>
        /// 未配置对应值
        /// </summary>
        NotConfig,

        /// <summary>
        ///处理数据失败

        /// </summary>
        DealDataFailed
        
    }
}
