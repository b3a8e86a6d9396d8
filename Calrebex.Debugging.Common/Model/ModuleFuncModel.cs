using Newtonsoft.Json;
namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// MCU方案：功能设置数据模型
    /// </summary>
    public class ModuleFuncModel : MCUFunctionSettingModel
    {
        /// <summary>
        /// alarm 模式, disable/enable
        /// </summary>
        [JsonProperty(PropertyName = "alarm")]
        public string Alarm { get; set; }
        
        /// <summary>
        /// PID 渠道类型组,2|3，(2使用蓝牙profile交互，3使用语音profile，2|3 支持蓝牙和语音)
        /// </summary>
        [JsonProperty(PropertyName = "ctrl_group")]
        public string CtrlGroup { get; set; }
    }
}
