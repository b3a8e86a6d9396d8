using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 安防信息 同步 
    /// </summary>
    public class SecurityInformationSyncModel
    {
        /// <summary>
        /// 模式
        /// </summary>
        [JsonProperty(PropertyName = "mode")]
        public string Mode { get; set; }

        /// <summary>
        /// 延时
        /// </summary>
        [JsonProperty(PropertyName = "delay")]
        public int Delay { get; set; } = -1;

        /// <summary>
        /// 声音
        /// </summary>
        [JsonProperty(PropertyName = "sound")]
        public int Sound { get; set; } = -1;
    }
}
