using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 安防事件同步
    /// </summary>
    public class SecurityEventSyncModel
    {
        /// <summary>
        /// 事件信息
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }

        /// <summary>
        /// 报警状态
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; } = -1;
    }


}
