/*
 * Carries an arming mode, a sub-device id and a delay, which the JsonProperty attributes map to
 * the JSON keys mode, sub_id and delay for Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
    public class ArmingModeModel
    {
        /// <summary>
        /// 布撤防模式
        /// </summary>
        [JsonProperty(PropertyName = "mode")]
        public string Mode { get; set; }

        /// <summary>
        /// 从设备ID
        /// </summary>
        [JsonProperty(PropertyName = "sub_id")]
        public string SubID { get; set; }

        /// <summary>
        /// 延时时间
        /// </summary>
        [JsonProperty(PropertyName = "delay")]
        public int Delay { get; set; }
    }
}
