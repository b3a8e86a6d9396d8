using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// Inherits the full sub-device info, so sub_id, lp, channel and ota are serialized together
    /// with devkey.
    /// </summary>
    public class DelSingleSubDevInfoModel : SubDevInfoModel
    {
        [JsonProperty(PropertyName = "devkey")]
        public string DevKey { get; set; }
    }

    /// <summary>
    /// 子设备基本信息数据模型
    /// </summary>
    public class SubDevInfoBaseModel
    {
        /// <summary>
        /// 子设备 ID
        /// </summary>
        [JsonProperty(PropertyName = "sub_id")]
        public string SubId { get; set; }
    }
    /// <summary>
    /// 子设备信息数据模型
    /// </summary>
    public class SubDevInfoModel : SubDevInfoBaseModel
    {
        /// <summary>
        /// 启用低功耗模式 0: Normal 1: LowPower 2: SuperLowPower
        /// </summary>
        [JsonProperty(PropertyName = "lp")]
        public int Power { get; set; }

        /// <summary>
        /// 子设备应用启用情况 bit0: OTA Enable & Auto Upgrade bit1: Firmware Hex
        /// </summary>
        [JsonProperty(PropertyName = "channel")]
        public int FirmWare { get; set; }

        /// <summary>
        /// OTA 升级子设备时启用的进程数 0 或默认值：1
        /// </summary>
        [JsonProperty(PropertyName = "ota")]
        public int OTA { get; set; }
    }

    /// <summary>
    /// 子设备分组信息数据模型
    /// </summary>
    public class GroupSubDevInfoModel
    {
        /// <summary>
        /// 分组 ID
        /// </summary>
        [JsonProperty(PropertyName = "gid")]
        public string GroupId { get; set; }

        /// <summary>
        /// 待分组的子设备 ID ，多个设备 ID 用逗号分隔
        /// </summary>
        [JsonProperty(PropertyName = "cids")]
        public List<string> SubDevIds { get; set; }

    }

    /// <summary>
    /// 子设备分组结果数据模型
    /// </summary>
    public class GroupSubDevResultModel : GroupSubDevInfoModel
    {
        /// <summary>
        /// 子设备分组结果， 0 为成功， 1 为失败， 多个结果用逗号分隔且顺序与 cids 一致
        /// </summary>
        [JsonProperty(PropertyName = "rets")]
        public List<int> Results { get; set; }
    }

    /// <summary>
    /// 添加子设备结果模型
    /// </summary>
    public class AddSubDevResultModel
    {
        /// <summary>
        /// 添加子设备的 ID ，多个设备 ID 用逗号分隔。
        /// </summary>
        [JsonProperty(PropertyName = "cids")]
        public List<string> SubDevIds { get; set; }

        /// <summary>
        /// 添加子设备的返回结果，如果这些 ID 都添加成功则返回空： 添加失败则返回： 0 成功； 1 失败； 多个结果用逗号分隔且顺序与 cids 一致。
        /// </summary>
        [JsonProperty(PropertyName = "rets")]
        public List<int> Results { get; set; }

        /// <summary>
        /// 多个子设备 key ，多个 key 用逗号分隔，顺序与 cids 相对应。key 规范要求是：4-32个字符，只能由数字以及大小写字母组成。
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public List<string> Keys { get; set; }
    }

    /// <summary>
    /// 子设备绑定状态数据模型
    /// </summary>
    public class SubDevBindingStateModel : SubDevInfoModel
    {
        /// <summary>
        /// 0 绑定成功
        /// 1 绑定失败
        /// </summary>
        [JsonProperty(PropertyName = "ret")]
        public int State { get; set; } = -1;
    }

    /// <summary>
    /// 子设备分组数据模型
    /// </summary>
    public class GroupSubDevModel
    {
        /// <summary>
        /// 分组 ID
        /// </summary>
        [JsonProperty(PropertyName = "gid")]
        public string GroupId { get; set; }

        /// <summary>
        /// 待分组的子设备 ID
        /// </summary>
        [JsonProperty(PropertyName = "sub_id")]
        public string SubId { get; set; }
    }

    /// <summary>
    /// 添加子设备信息数据模型
    /// </summary>
    public class AddSubDevInfoModel : SubDevInfoModel
    {
        /// <summary>
        /// 子设备 ID 生成方式，1：在子设备绑定之前就知道子设备的 ID，子设备的 ID 由产测治具直接写到子设备中；2：子设备绑定之前不知道子设备的 ID ， 子设备的 ID 由树莓派写到子设备中。
        /// </summary>
        [JsonProperty(PropertyName = "pk_type")]
        public int? PkType { get; set; }

        /// <summary>
        /// 子设备的 PID
        /// </summary>
        [JsonProperty(PropertyName = "pid")]
        public string Pid { get; set; }

        /// <summary>
        /// 子设备的 VER
        /// </summary>
        [JsonProperty(PropertyName = "ver")]
        public string Ver { get; set; }
    }

    /// <summary>
    /// IdList serializes as a JSON array under "cids", one entry per device, not as a comma-joined
    /// string. FirmWare is a bit mask: 3 sets bit0 and bit1, and 15 sets all four listed bits.
    /// Power, OTA and FirmWare are non-nullable, so they are always written, as 0 when unset.
    /// </summary>
    public class BatchAddSubDevInfo
    {
        /// <summary>
        /// 子设备 pid
        /// </summary>
        [JsonProperty(PropertyName = "pid")]
        public string Pid { get; set; }

        /// <summary>
        /// 多个子设备 id，用逗号分隔
        /// </summary>
        [JsonProperty(PropertyName = "cids")]
        public List<string> IdList { get; set; }

        /// <summary>
        /// 子设备软件 VER
        /// </summary>
        [JsonProperty(PropertyName = "ver")]
        public string Version { get; set; }

        /// <summary>
        /// 子设备是否支持低功耗 0：普通 1：低功耗
        /// </summary>
        [JsonProperty(PropertyName = "lp")]
        public int Power { get; set; }

        /// <summary>
        /// OTA 升级子设备时启用的进程数 0 或默认值：1
        /// </summary>
        [JsonProperty(PropertyName = "ota")]
        public int OTA { get; set; }

        /// <summary>
        /// 子设备应用启用情况
        ///  bit0: OTA Enable & Auto Upgrade
        ///  bit1: Firmware Hex
        ///  bit2: Datapoint Script
        ///  bit3: Voice Instruction Mapping
        /// </summary>
        [JsonProperty(PropertyName = "channel")]
        public int FirmWare { get; set; }
    }

    /// <summary>
    /// 子设备心跳模型
    /// </summary>
    public class SubDevHeartbeatModel
    {
        /// <summary>
        /// 子设备 ID
        /// </summary>
        [JsonProperty(PropertyName = "sub_id")]
        public string SubId { get; set; }

        /// <summary>
        /// 心跳间隔,单位为秒
        /// </summary>
        [JsonProperty(PropertyName = "hb_time")]
        public int? Heartbeat { get; set; }

        /// <summary>
        /// 设备类型;0表示非低功耗设备;1表示低功耗设备;不能与hb_time参数一起使用
        /// </summary>
        [JsonProperty(PropertyName = "lp")]
        public int? PowerConsumptionType { get; set; }
    }

    /// <summary>
    /// 子设备连接网关
    /// </summary>
    public class SubDevNetStatusInfo
    {
        /// <summary>
        /// [连接类型]，0: 单个子设备连接 1：整个子设备列表连接；
        /// </summary>
        [JsonProperty(PropertyName = "all")]
        public int All { get; set; }

        /// <summary>
        /// 子设备 IDs： 单个子设备连接设置该参数；整个子设备列表连接不设置该参数；
        /// </summary>
        [JsonProperty(PropertyName = "cids")]
        public List<string> Cids { get; set; }

        /// <summary>
        /// [连接状态]，0: 断开 1：连接；
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public int State { get; set; }
    }

    /// <summary>
    /// Inherits lp, channel and ota as non-nullable ints, so they are written as 0 unless set.
    /// </summary>
    public class SubDevVersionModel :SubDevInfoModel
    {
        /// <summary>
        /// 子设备 VER
        /// </summary>
        [JsonProperty(PropertyName = "ver")]
        public string Version { get; set; }
    }

    /// <summary>
    /// 子设备dp状态主动data触发测试
    /// </summary>
    public class SubDevDpStatusModel : SubDevInfoModel
    {
        /// <summary>
        /// DP ID
        /// </summary>
        [JsonProperty(PropertyName = "dpid")]
        public List<int> DpIds { get; set; }
    }

    /// <summary>
    /// No JsonProperty attributes here, so if serialized the keys are the property names exactly as
    /// written.
    /// </summary>
    public class SubDevTempDpModel
    {
        public string SubId { get; set; }
        public string DataPath { get; set; }
        public DpModel DataPoint { get; set; }
    }

    /// <summary>
    /// Sub-device data point cache index. Each entry pairs one sub-device ID with the path of its
    /// data point file.
    /// </summary>
    public class SubDevDPCacheModel
    {
        public List<SubDevDPCacheDetailModel> DPInfo { get; set; }
    }

    /// <summary>
    /// Property names are used as JSON keys, so renaming SubID or DPFilePath breaks existing cache
    /// files.
    /// </summary>
    public class SubDevDPCacheDetailModel
    {
        public string SubID { get; set; }
        public string DPFilePath { get; set; }
    }
}
