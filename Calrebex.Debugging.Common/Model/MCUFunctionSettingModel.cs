using Newtonsoft.Json;
namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// MCU方案：功能设置数据模型
    /// </summary>
    public class MCUFunctionSettingModel
    {
        /// <summary>
        /// 支持手机 AP 配网
        /// </summary>
        [JsonProperty(PropertyName = "play")]
        public bool Play { get; set; }

        /// <summary>
        /// 蓝牙配网回退到 AP 配网
        /// </summary>
        [JsonProperty(PropertyName = "bt_play")]
        public bool BtPlay { get; set; }
        
        /// <summary>
        /// 渠道类型组，"1":低功耗蓝牙 "2":BT CLASSIC "3":VOICE, "4":WIFI
        /// </summary>
        [JsonProperty(PropertyName = "ctrl_group")]
        public string CtrlGroup { get; set; }

    }
}
