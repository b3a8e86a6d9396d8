using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 获取安防信息
    /// </summary>
    public class SecurityInformatioModel
    {
        /// <summary>
        /// 模式
        /// </summary>
        [JsonProperty(PropertyName = "mode")]
        public string Mode { get; set; }

        /// <summary>
        /// 中央网关报警状态
        /// </summary>
        [JsonProperty(PropertyName = "alarm")]
        public int Alarm { get; set; } = -1;

        /// <summary>
        /// 倒计时剩余时间
        /// </summary>
        [JsonProperty(PropertyName = "countdown")]
        public int CountDown { get; set; } = -1;
    }
}
