using System;

namespace Calrebex.Debugging.Common.Enum.ZigBee
{
    /// <summary>
    /// 模组网络状态类型
    /// </summary>
    public enum ModuleNetStatus
    {
        /// <summary>
        /// 网关未连接
        /// </summary>
        GatewayNotConnected = 0x00,

        /// <summary>
        /// 网关已连接
        /// </summary>
        GatewayConnected = 0x01,

        /// <summary>
        /// 进入服务器
        /// </summary>
        ServerEntered = 0x02, 
        
        /// <summary>
        /// 网关与服务器连接
        /// </summary>
        GatewayAndServerConnected = 0x03,
        
        /// <summary>
        /// 服务器失连
        /// </summary>
        ServerNotConnected = 0x04,
        
        /// <summary>
        /// 网关连接成功，未进服务器
        /// </summary>
        GatewayConnectedNoServer = 0x05,

        /// <summary>
        /// 透传数据上报成功
        /// </summary>
        TransReportSucceeded = 0x10,
        
        /// <summary>
        /// 透传报文上报失败
        /// </summary>
        TransReportFailed = 0x20,
        
        /// <summary>
        /// 透传报文上报超时
        /// </summary>
        TransReportTimeOut = 0x40,
        
        /// <summary>
        /// 模组忙
        /// </summary>
        TransReportBusy = 0x80,
        
        /// <summary>
        /// 啥都没有
        /// </summary>
        None = 0x81,
    }

    /// <summary>
    /// ZigBee－离线密码返回结果类型
    /// </summary>
    public enum OffLinePwdResultType
    {
        /// <summary>
        /// Codes skip 0x03 and 0x05, so casting either byte gives a value with no name:
        /// Enum.IsDefined returns false for it and ToString prints the bare number.
        /// </summary>
        PwdCheckPass = 0x00,//密码验证通过
        PwdCheckFailed = 0x01,//密码验证不通过，密码不正确
        NotGetSeckey = 0x02,//未收到后台密钥
        CleanAllCode = 0x04,//所有离线密码清空,全部密码恢复出厂时设定的密码
        /// <summary>
        /// In bits 0x06 equals CleanAllCode | NotGetSeckey, but the enum has no [Flags], so it is
        /// one separate code rather than a combination of the two.
        /// </summary>
        CleanSingleCode = 0x06//单个密码清空,该密码恢复无效
    }

    /// <summary>
    /// ZigBee网络卡顿类型
    /// </summary>
    public enum ZigBeeNetStatus
    {
        /// <summary>
        /// 未曾连接过路由
        /// </summary>
        NotOnline = 0x00,
        
        /// <summary>
        /// 可进入局域网
        /// </summary>
        NetworkAccess = 0x01,
        
        /// <summary>
        /// 丢失心跳异常(未丢心跳)
        /// </summary>
        NetworkException = 0x02,
        
        /// <summary>
        /// 配网状态
        /// </summary>
        DistributionNetStatus = 0x03,
    }
}
