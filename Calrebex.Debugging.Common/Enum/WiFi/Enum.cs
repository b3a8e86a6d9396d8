using System;

namespace Calrebex.Debugging.Common.Enum.WiFi
{
    /// <summary>
    /// 固件类型
    /// </summary>
    public enum AccessFirmwareType
    {
        WiFiFirmware = 0,//wifi固件
        MCUFirmware = 1//mcu固件
    }

    /// <summary>
    /// 功能码
    /// </summary>
    public enum AccessFuncPointType
    {
        /// <summary>
        /// 扫描指定路由
        /// </summary>
        ScanSepicifyRouter = 0x0000,

        /// <summary>
        /// 连接指定路由
        /// </summary>
        ConSpecifiedRouter = 0x0001,

        /// <summary>
        /// SPI上传图片测试
        /// </summary>
        SPIUploadPicTest = 0x0002
    }

    /// <summary>
    /// 升级状态　
    /// </summary>
    public enum AccessUpgradeStatus
    {
        StartTestFirmUpgrade = 0x00,//开始分段式固件升级
        LatestFirmware = 0x01,//已是最新固件，无需升级（分段式固件升级）
        UpgradingFirmware = 0x02,//固件升级中（分段式固件升级）
        UpgradeSuccessfully = 0x03,//固件升级成功，3s后将重启（分段式固件升级）
        UpgradeFailed = 0x04//固件升级失败
    }

    /// <summary>
    /// 日志打印级别
    /// </summary>
    public enum AdjustLogLevel
    {
        ErrLevel = 0x00,//错误级别
        WarnLevel = 0x01,//警告
        NoticeLevel = 0x02,//通知
        InfoLevel = 0x03,//信息
        DebugLevel = 0x04,//调试
        TraceLevel = 0x05//追踪
    }

    /// <summary>
    /// 控制方式，对应dp14群控相关主功能码：0x0014
    /// </summary>
    public enum ControlType
    {
        BroadcastControl = 0x00,//广播控制
        GroupControl = 0X01//群组控制
    }

    /// <summary>
    /// 当前阶段类型，当前进度百分比用
    /// </summary>
    public enum CurrentStageType
    {
        EntryStart = 0x00,//录入开始前
        /// <summary>
        /// Only 0x00, 0xFC and 0xFF are named. The byte values between them have no member.
        /// </summary>
        Entering = 0xFC,//正在录入中
        EntryFinish = 0xFF//录入完成
    }

    /// <summary>
    /// 调试子命令
    /// </summary>
    public enum DebugSubCmdType
    {
        AdjustLogLevel,//调整日志级别
        GetMemory //获取内存
    }

    /// <summary>
    /// dp1指纹类型　
    /// </summary>
    public enum DoorLockDpCategoryType
    {
        Lock = 0,//锁
        VideoIntercom = 1,//视频门禁
    }

    /// <summary>
    /// 锁dp1功能状态
    /// </summary>
    public enum DoorLockDpStatus
    {
        Success = 0,//成功
        Fail = 1,//失败
        KeyNumberNotExists = 2,//key编号不存在
        KeyError = 3//key值错误
    }

    /// <summary>
    /// dp1类型
    /// </summary>
    public enum DoorLockDpType
    {
        Lock = 0,//门锁dp
        Access = 1,//门禁dp
        BLLock = 2//蓝牙锁dp
    }

    /// <summary>
    /// dp46仅离线密码功能id
    /// </summary>
    public enum DoorLockPwdServiceEnum
    {
        /// <summary>
        /// Open is 0, so an unset value means open.
        /// </summary>
        Open = 0,//开启
        Close = 1//关闭
    }

    /// <summary>
    /// 门锁上报类型
    /// </summary>
    public enum DoorLockReportType
    {
        GeneralReport = 0x00,//普通上报
        FastReport = 0x01//快速上报
    }

    /// <summary>
    /// dp1阶段类型
    /// </summary>
    public enum Dp1StageType
    {
        /// <summary>
        /// EntryFinish has the same value 0xFF as CurrentStageType.EntryFinish. 0xFE has no member
        /// here.
        /// </summary>
        EntryFailed = 0xFD,//录入失败
        EntryFinish = 0xFF//录入完成id
    }

    /// <summary>
    /// 返回状态类型
    /// </summary>
    public enum Dp5ReturnStatusType
    {
        /// <summary>
        /// Implicit values 0 to 4. idAllocated is 2 here but 3 in FailedReasonType, and RepeatEntry
        /// is 3 here but 2 there, so casting between the two enums mixes up their meanings.
        /// </summary>
        Success,//成功 
        Fail,//失败
        idAllocated,//录入id已被分配
        RepeatEntry,//录入信息已存在,重复录入
        PwdSimple//密码过简单
    }

    /// <summary>
    /// 录入失败原因类型
    /// </summary>
    public enum FailedReasonType
    {
        EntryTimeOut = 0x00,//录入超时
        EntryFailed = 0x01,//录入失败
        RepeatEntry = 0x02,//录入重复
        idAllocated = 0x03,//录入id已被分配
        PwdError = 0x04,//密码错误
        PwdLengthError = 0x05,//密码长度错误
        NoSupportUnlockMethod = 0x06,//不支持的开锁方式
        FingersEntry = 0x07,//指纹录入
        BindingDoorCard = 0x08,//绑定门禁卡
        BindingFace = 0x09,//绑定人脸
        PwdSimple = 0x0A,//密码过简单
        /// <summary>
        /// Jumps from 0x0A to 0xFE. The codes between them have no member.
        /// </summary>
        HardwareIdError = 0xFE,//硬件ID错误
    }

    /// <summary>
    /// 文件下载类型
    /// </summary>
    public enum FileDownloadType
    {
        Agree,//表示同意下载
        Refuse//表示拒绝下载
    }

    /// <summary>
    /// 文件执行操作类型
    /// </summary>
    public enum FileExcuteOperType
    {
        None,
        Print,//打印
        Text,//文本朗读
        VoicePlay,//语音播放
        VideoPlay,//视频播放
        Storage//储存
    }

    /// <summary>
    /// 文件执行结果类型
    /// </summary>
    public enum FileExcuteResultType
    {
        Success,//成功
        IllegalData,//报文参数没有意义
        ReportFailed//报文上报云端失败
    }

    /// <summary>
    /// 上报文件执行状态　－》dp6执行状态：
    /// </summary>
    public enum FileExcuteType
    {
        ExcuteFinish,// 设备已执行完成 
        Excuting,// 设备正在执行 
        ExcuteFailed// 设备执行失败
    }

    /// <summary>
    /// 中断更新类型==》dp40文本类型
    /// </summary>
    public enum FileInterruptUpdateType
    {
        Interrupt = 0x00,//中断执行所有的文件，并进入热插拔
        InterruptCurrFile = 0x01,//中断当前的，并开始下一个文件的执行/获取当前状态
        GetCurrentStatus = 0x02//中断当前的，并开始下一个文件的执行/获取当前状态
    }

    /// <summary>
    /// 文件结果类型
    /// </summary>
    public enum FileResultType
    {
        Success,//成功
        Fail//失败
    }

    /// <summary>
    /// 文件传输包大小
    /// </summary>
    public enum FileTransferSize
    {
        /// <summary>
        /// Sizes 0 to 5 double each step: bytes = 128 &lt;&lt; value. For example, Size3 gives 128
        /// &lt;&lt; 3 = 1024.
        /// </summary>
        Size0 = 0,//128字节
        Size1 = 1,//256字节
        Size2 = 2,//512字节
        Size3 = 3,//1024字节
        Size4 = 4,//2048字节
        Size5 = 5,//4096字节
        Size6 = 6,
        Size7 = 7
    }

    /// <summary>
    /// 文件类型枚举
    /// </summary>
    public enum FileTypes
    {
        /// <summary>
        /// Numbering starts at 1, so 0 names no file type.
        /// </summary>
        txt = 1,//文本文档
        doc = 2,//Microsoft Word 文档
        pdf = 3,//Adobe Acrobat文档
        excle = 4,//Microsoft Excel工作表
        png = 5,//ng 文件
        jpg = 6,//jpg文件
        bmp = 7,//bmp文件
        tif = 8,//tif文件
        gif = 9,//gif文件
        pcx = 10,//pcx 文件
        tga = 11,//tga文件
        exif = 12,//exif 文件
        fpx = 13,//fpx文件
        svg = 14,//svg文件
        psd = 15,//psd文件
        cdr = 16,//cdr文件
        pcd = 17,//pcd文件
        dxf = 18,//Dxf文件
        ufo = 19,//ufo文件
        eps = 20,//eps文件
        ai = 21,//ai 文件
        raw = 22,//raw文件
        WMF = 23,//WMF文件
        webp = 24,//WEBP文件
        avif = 25,//AVIF文件
        WAV = 26,//WAV（Waveform Audio File Format）
        FLAC = 27,//FLAC（Free Lossless Audio Codec）
        APE = 28,//Monkey’s Audio
        ALAC = 29,//ALAC（Apple Lossless Audio Codec）
        WavPack = 30,//WavPack
        MP3 = 31,//MP3（MPEG Layer III）
        AAC = 32,//AAC（Advanced Audio Coding）
        OggVorbis = 33,//OggVorbis
        Opus = 34,//Opus
        MP4 = 35,//MP4
    }

    /// <summary>
    /// 上传通知类型名称="dp39"/ 数据类型="行">
    /// </summary>
    public enum FileUploadNotifyType
    {
        /// <summary>
        /// TransferStatus takes 0x02 implicitly. Nothing is named 0x00.
        /// </summary>
        Interrupt = 0x01,//中断：上传中断
        TransferStatus//文件传输工作状态
    }

    /// <summary>
    /// 功能设置状态　
    /// </summary>
    public enum FuncSetResult
    {
        Success = 0x00,//操作成功
        IllegalData = 0x01,//操作失败，报文参数没有意义
        SetFailed = 0x02//操作失败，设置状态失败
    }

    /// <summary>
    /// dp44功能｜指令
    /// </summary>
    public enum FuncSetType
    {
        BleStatusClose = 0x00,//关闭蓝牙配网状态
        BleStatusOpen = 0x01//开启蓝牙配网状态
    }

    /// <summary>
    /// 心跳报备回复结果
    /// </summary>
    public enum HearbeatReportResult
    {
        Success = 0x00,//上报成功
        NetworkError = 0x01,//无网络，报文接收缓存
        FailReport = 0x02,//失败,设备上报失败
        FailReceiveData = 0x03//失败,设备接收报文参数错误
    }

    /// <summary>
    /// 运营商上报结果
    /// </summary>
    public enum OperatorReportResult
    {
        Success = 0x00,//上报成功
        NetworkError = 0x01,//无网络，报文接收缓存
        OperatorTypeErr = 0x02,//运营商类型异常,30rid为0
        FailReport = 0x03,//失败,设备上报失败
        FailReceiveData = 0x04//失败,设备接收报文参数错误
    }

    /// <summary>
    /// 运营商类型
    /// </summary>
    public enum OperatorType
    {
        CMCC = 0x00,//移动
        CTCC = 0x01,//联通
        CUCC = 0x02,//电信
        /// <summary>
        /// 自定义运营商（不需要企业代码）
        /// </summary>
        Custom = 0x03
    }

    /// <summary>
    /// 图片上传状态类型
    /// </summary>
    public enum PicUploadStatusType
    {
        NoPhoto,//预备拍照
        RecevingPhoto,//封包图片接收中
        UploadingPhoto,//图片上传中
        UploadSuccess,//图片上传完成
        /// <summary>
        /// The first four members are implicitly 0 to 3, and this explicit 4 continues that run.
        /// Inserting a member above it would give two members the value 4 without any compiler
        /// error.
        /// </summary>
        FailedGetUrl = 4,//拍照成功，但获取url失败
        FailedUploadCloud = 5,//eap上传云端失败
        ReceiveTimeOut = 6,//第一包接收超时
        SizeTooBig = 7//报文字节数大于1024
    }

    /// <summary>
    /// 命令子级类型
    /// </summary>
    public enum RecvSubCmdType
    {
        SubCmd0 = 0x00,
        SubCmd1 = 0x01
    }

    /// <summary>
    /// 拒绝下载原因
    /// </summary>
    public enum RefuseDownloadReason
    {
        DeviceShutdown,//设备关机
        TransmissionTimeout,//传输超时
        LowBattery,//电量低
        Overheat,//过热
        FileTooBig,//文件太大 
        InsufficientSpace,//存储容量不足
        EquipmentAbnormal//设备异常
    }

    /// <summary>
    /// 录入id及传输通道id返回状态类型
    /// </summary>
    public enum SessionIDTranResultType
    {
        Success = 0x00,//成功
        NotOpenStreamTran = 0x01,//未开启流式传输
        GetIDFail = 0x02//获取会话id失败
    }

    /// <summary>
    /// 传输结果反馈类型
    /// </summary>
    public enum TranResultFeedbackType
    {
        /// <summary>
        /// FileUpload takes 0x02 implicitly.
        /// </summary>
        FileDownload = 0x01,//文件下载类型：本地到设备
        FileUpload//文件上传结果反馈：设备到本地
    }

    /// <summary>
    /// 传输状态类型
    /// </summary>
    public enum TransferStatusType
    {
        NoFile,//无文件，开机上报状态
        StartUpFile,//启动文件
        Transfering,//正在传输文件
        Finish,//传输完成并通知APP
        /// <summary>
        /// Implicitly 4, right before the explicit 5. Inserting a member above it would give two
        /// members the same value.
        /// </summary>
        UploadCloudSuccessfully,
        FileTimeOut = 5,//文件传输超时
        GetUrlFailed = 6,//获取图片链接失败
        UploadCloudFailed = 7,//上传设备端到云端失败
        DownloadCloudDataFailed = 8//下载文件数据到本地失败
    }

    /// <summary>
    /// ＷiFi-Dp39-DebugInfo附加信息dp来源类型　
    /// </summary>
    public enum WiFiAttachDpSourceType
    {
        UnKnown = 0,//未知
        LocalAreaNetwork = 1,//局域网
        Wan = 2,//广域网
        LocalTiming = 3,//本地定时
        WANSceneLinkage = 4,//广域网场景联动
        ReliableChannel = 5,//可靠通道
        Bluetooth = 6,//蓝牙
        LocalSceneLinkage = 7,//本地场景联动
        OfflineVoiceModule = 8//离线语音模组
    }

    /// <summary>
    /// 通用ＷiFi设备控制指令类型　－－》dp23：
    /// </summary>
    public enum WiFiControlCmdType
    {
        Common = 0x00,//通用之灯光　灯光／开关／插座
        Illumination = 0x01,//照明
        Socket = 0x02,//插座
        Curtain = 0x03,//窗帘
        Binding = 0x04,//绑定
        Untie = 0x05//解绑
    }

    /// <summary>
    /// ＷiFi设备国家码类型　－－》dp22：
    /// </summary>
    public enum WiFiCountryCodeType
    {
        /// <summary>
        /// The member values are 0 to 3. The numbers in the trailing comments are not the enum
        /// values.
        /// </summary>
        CN,//86
        US,//595
        JP,//81
        EU//400
    }

    /// <summary>
    /// WiFi模组产测类枚举类
    /// </summary>
    public enum WiFiModuleFunctionsEnum
    {
        GetAllInfo,//获取模组全信息
        GetAPssid,//获取模组ssid
        GetCountryCode,//获取模组国家码
        GetSNcode,//获取模组SN码
        GetFFSrecord//获取模组产测记录
    }

    /// <summary>
    /// 新功能特性类型
    /// DP42-新功能特性
    /// </summary>
    public enum WiFiNewFuncSeType
    {
        /// <summary>
        /// Null is an ordinary member with value 2, not a null reference. 0 is HaveStorageCache.
        /// </summary>
        HaveStorageCache = 0,//有存储缓存场景列表
        NoStorageCache = 1,//无存储缓存场景列表
        Null = 2//特性类型为空
    }

    /// <summary>
    /// WiFi播放声音控制类型
    /// </summary>
    public enum WiFiPlayControlType
    {
        Next = 0x00,//下一首
        Pre = 0x01//上一首
    }
}
