using Newtonsoft.Json;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 功能设置数据模型
    /// </summary>
    public class HomeKitNewFuncSetModel
    {
        /// <summary>
        /// MCU升级方式：0 默认 1 高速（开放该配置时， 需要在产品集成页面启用对应高速功能包会一并开启）
        /// </summary>
        [JsonProperty(PropertyName = "mcu_ota")]
        public int McuOta { get; set; }
    }
}
