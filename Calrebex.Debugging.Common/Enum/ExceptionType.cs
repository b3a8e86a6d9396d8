using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// NoException is 0 and the default. The rest take 1 to 14 by position, ending with Random256;
    /// the 256 is only part of the name. Inserting a member renumbers every one after it.
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// 无异常
        /// </summary>
        NoException,
        /// <summary>
        /// 协议异常
        /// </summary>
        HeaderException,
        /// <summary>
        /// 版本异常
        /// </summary>
        VersionException,

        /// <summary>
        /// CMD异常
        /// </summary>
        CmdException,
        /// <summary>
        /// 数据长度异常
        /// </summary>
        DataLenException,
        /// <summary>
        /// Dpid异常
        /// </summary>
        DataIdException,
        /// <summary>
        /// Dp数据类型异常
        /// </summary>
        DataTypeException,

        /// <summary>
        /// CMD包长度异常
        /// </summary>
        FuncLenException,
        /// <summary>
        /// CMD码异常
        /// </summary>
        FuncCmdException,

        /// <summary>
        /// CheckSum错误
        /// </summary>
        CheckSumException,
        /// <summary>
        /// 校验随机
        /// </summary>
        AddRandom,
        /// <summary>
        /// 后填随机
        /// </summary>
        AppendRandom,
        /// <summary>
        /// 头部增加
        /// </summary>
        FrontAdd,
        /// <summary>
        /// 缺失CheckSum
        /// </summary>
        LackOfCheckSum,
        /// <summary>
        /// 数据总长度大于256
        /// </summary>
        Random256
    }
}
