namespace Calrebex.Debugging.Common.Model.Frame
{
    /// <summary>
    /// 蓝牙门锁串口协议的命令字
    /// </summary>
    public static class CMD
    {
        /// <summary>心跳</summary>
        public const byte HEARTBEAT = 0x00;
        /// <summary>查询产品信息</summary>
        public const byte QUERY_PRODUCT_INFO = 0x01;
        /// <summary>查询模块工作模式</summary>
        public const byte QUERY_WORK_MODE = 0x02;
        /// <summary>模块工作状态</summary>
        public const byte QUERY_WORK_STATUS = 0x03;
        /// <summary>复位模块</summary>
        public const byte RESET_MODULE = 0x04;
        /// <summary>DP命令下发</summary>
        public const byte DP_CMD = 0x06;
        /// <summary>状态上报</summary>
        public const byte REPORT_STATUS = 0x07;
        /// <summary>模块解绑</summary>
        public const byte UNBOUND = 0x09;
        /// <summary>查询连接状态</summary>
        public const byte QUERY_CONNECT_STATUS = 0x0A;
        /// <summary>射频测试</summary>
        public const byte RF_TEST = 0x0E;
        /// <summary>查询模块固件版本</summary>
        public const byte MODULE_VER_QUERY = 0xA0;
        /// <summary>离线密码开锁</summary>
        public const byte OFFLINE_PWD = 0xA2;
        /// <summary>蓝牙广播使能</summary>
        public const byte BLE_BROADCAST_ENABLE = 0xA3;
        /// <summary>请求联动上线</summary>
        public const byte REQUEST_ONLINE = 0xA5;
        /// <summary>配件功能使能</summary>
        public const byte ACCESSORIES_FUNC = 0xA6;
        /// <summary>MCU唤醒配置</summary>
        public const byte MCU_WAKEUP_CONFIG = 0xB0;
        /// <summary>记录型数据上报</summary>
        public const byte MCU_REPORT_RECORD = 0xE0;
        /// <summary>实时时间</summary>
        public const byte SYNCHRONIZE_TIME = 0xE1;
        /// <summary>修改广播间隔</summary>
        public const byte BROADCAST_INTERVAL = 0xE2;
        /// <summary>关闭系统计时</summary>
        public const byte CLOSE_CALC_TIME = 0xE4;
        /// <summary>动态密码开锁</summary>
        public const byte MCU_REQUEST_DYNAMIC_PWD = 0xE6;
        /// <summary>断开蓝牙连接</summary>
        public const byte UNBOUND_BLUETOOTH = 0xE7;
        /// <summary>查询MCU版本</summary>
        public const byte QUERY_MCU_VERSION = 0xE8;
        /// <summary>MCU主动发送版本</summary>
        public const byte MCU_AUTO_SEND_VERSION = 0xE9;
        /// <summary>OTA升级请求</summary>
        public const byte OTA_UPGRADE_REQ = 0xEA;
        /// <summary>OTA文件信息</summary>
        public const byte OTA_FILE_INFO = 0xEB;
        /// <summary>OTA文件偏移</summary>
        public const byte OTA_FILE_EFFSET = 0xEC;
        /// <summary>OTA数据传输</summary>
        public const byte OTA_DATA_TRANS = 0xED;
        /// <summary>OTA传输结束</summary>
        public const byte OTA_TRANS_END = 0xEE;
    }
}
