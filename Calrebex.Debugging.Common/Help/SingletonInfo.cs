/*
 * Holds process-wide state shared by windows and helpers: counters and sequence data used while
 * exchanging packets with the lock, flags, the dynamic password text and the resource dictionary
 * that converters read display text from. GetInstance creates one instance lazily, and callers
 * read and write its public fields directly without locking.
 */
using System.Threading;
using System.Windows;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.Help
{
    public class SingletonInfo
    {
        private static SingletonInfo _singleton = null;

        public int ordinarypasswordcount = 0;//计算和门锁交互的普通密码包数
        public int tmppasswordcount = 0;//计算和门锁交互的临时密码包数
        public int remotepasswordcount = 0;//计算和门锁交互的远程开门密包数
        public byte[] seqremoteopen = new byte[] { 0 };//保存远程开门的系列号
        public int seq = 0;//校验时分辨PC发出和接收到的数据包
        /// <summary>
        /// Must be assigned before any converter lookup; while it is null, lookups throw and the
        /// converter falls back to the raw value.
        /// </summary>
        public ResourceDictionary globalresdic;//用来存放字典表的，为了响应程序工具免登录的需求把方法移到BASE

        private SingletonInfo()//该类只能在这个类内new
        {
        }

        #region 单例
        public static SingletonInfo GetInstance()
        {
            if (_singleton == null)
            {
                // CompareExchange stores the new instance only if the field is still null, so
                // racing callers all get the first stored instance and any extra one is discarded.
                Interlocked.CompareExchange(ref _singleton, new SingletonInfo(), null);//加锁避免线程安全问题
            }
            return _singleton;
        }
        #endregion

        /// <summary>
        /// 用于记录远程开门的计数
        /// </summary>
        public bool rouseflag = false;

        #region CountTimer更新
        public string CloudDynamicPassword = "";
        public bool timeingsendflag = false;
        #endregion

        #region 记录ZigBee下载OTA时狂按关电需规避升级过程中的崩溃界面
        /// <summary>
        /// 用来记录传大包的模式，0代表用爆包方式进行传送0x08【容易丢包】,1代表用短包方式传送0x09【传完再传最后一小包0x08】
        /// </summary>
        public int ZigbeeMcuDoorClockOTAFlag = 0;
        #endregion

        /// <summary>
        /// MCU调试用到的语言字典键名（键名即枚举名）
        /// </summary>
        public enum dicTempMCULanNames
        {
            /// <summary>
            /// Renaming a member changes which dictionary key it stands for.
            /// </summary>
            Cmd_DataLenError, Cmd_DownDpInfo, Cmd_HeartbeatInfoReq, Cmd_ModSenWorkMode, Cmd_ModSendAccessoriesFunc,
            Cmd_ModSendAutoMcuVersion, Cmd_ModSendBleBroadcastEnable, Cmd_ModSendBroadcastInterval,
            Cmd_ModSendCloseCalcTime, Cmd_ModSendDisconnectBluetooth, Cmd_ModSendGetMcuInfo, Cmd_ModSendMCUWakeUpConfig,
            Cmd_ModSendOfflinePwdReport, Cmd_ModSendOta, Cmd_ModSendOtaData, Cmd_ModSendOtaEnd, Cmd_ModSendOtaFileInfo,
            Cmd_ModSendOtaFileOffset, Cmd_ModSendQueryMCUVersion, Cmd_ModSendQueryModuleVersion, Cmd_ModSendRFTest,
            Cmd_ModSendRealTime, Cmd_ModSendRecordReport, Cmd_ModSendReqDynamicPassword, Cmd_ModSendRequestOnline,
            Cmd_ModSendRestoreFactorySettings, Cmd_ModSendStatusReport, Cmd_ModSendUnbound, Cmd_ModeNoSupport,
            Cmd_ModuleQueryStatusReq, Cmd_ModuleResetRsp, Cmd_ModuleWorkStatusReq, Cmd_PIDIsNull, Cmd_PIDLenMoreThan8,
            Cmd_UnknownTimeType, Dict_Administrator, Dict_BindUnconnect, Dict_BindedConnected, Dict_ClearAllSuccessfully,
            Dict_ClearSingleSuccessfully, Dict_DoorCard, Dict_DoorCardEntry, Dict_FaceEntry, Dict_Fail, Dict_Fingerprint,
            Dict_FingerprintInput, Dict_HumanFace, Dict_OrdinaryMember, Dict_PassCodeVerification, Dict_Password,
            Dict_PasswordVerificationFailed, Dict_PermanentValidity, Dict_Success, Dict_TimeExpired, Dict_Unbound,
            Dict_Unknown, Dict_ValidationSuccessful, Msg_ClearHistoryFail, Msg_ClearHistorySuccess, Msg_EnterPwd,
        }
    }
}
