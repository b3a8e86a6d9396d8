using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{

    /// <summary>
    /// 报警信息（字符串形式）
    /// </summary>

    public class AlarmInfoModel
    {
        /// <summary>
        /// 从设备ID
        /// </summary>
        [JsonProperty(PropertyName = "sub_id")]
        public string SubID { get; set; }

        /// <summary>
        /// 报警报警Code 描述
        /// </summary>
        [JsonProperty(PropertyName = "dp_inf")]
        public string DPInfo { get; set; }

        /// <summary>
        /// 报警Group 描述
        /// </summary>
        [JsonProperty(PropertyName = "gp")]
        public string GpInfo { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; } = -1;
    }
}
