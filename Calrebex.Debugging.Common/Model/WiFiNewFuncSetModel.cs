using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 功能设置数据模型
    /// </summary>
    public class WiFiNewFuncSetModel
    {
        /// <summary>
        /// MCU升级方式：0 默认 1 高速（开放该配置时， 需要在产品集成页面启用对应高速功能包会一并开启）
        /// </summary>
        [JsonProperty(PropertyName = "mcu_ota")]
        public int OTAMethod { get; set; }

        /// <summary>
        /// 外设设使能：0 不开启 1开启（开放该配置时， 需要在产品集成页面启用对应高速功能包会一并开启）
        /// </summary>
        [JsonProperty(PropertyName = "abv")]
        public int? Abv { get; set; }

        /// <summary>
        /// 红外遥控器配网功能
        /// </summary>
        [JsonProperty(PropertyName = "ir")]
        public int? outIRInfo { get; set; }

        /// <summary>
        /// 大包功能：0 不开启 1：8k协议 2：32K 协议（开放该配置时， 需要在产品集成页面启用对应高速功能包会一并开启，同时固件 \
        /// 版本和 M6 最小版本升级到 110 版本，如果有开启且渠道组包含高速 ota ，已被减少包大小高速 OTA ，不再额外开启）
        /// </summary>
        [JsonProperty(PropertyName = "buf")]
        public int Buff { get; set; }
    }
}
