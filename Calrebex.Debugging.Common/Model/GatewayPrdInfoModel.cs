/*
 * Reads gateway product info from JSON with short keys. Apart from Ver and Pid every field is a
 * nullable int, so a missing key stays null instead of reading as 0.
 */
using Newtonsoft.Json;
namespace Calrebex.Debugging.Common.Model
{
    public class GatewayPrdInfoModel
    {
        [JsonProperty(PropertyName = "v")]
        public string Ver { get; set; }

        /// <summary>
        /// 当前网络模式
        /// </summary>
        [JsonProperty(PropertyName = "m")]
        public int? Mode { get; set; }

        [JsonProperty(PropertyName = "cap")]
        public int? Capability { get; set; }

        [JsonProperty(PropertyName = "tp")]
        public int? SubType { get; set; }

        [JsonProperty(PropertyName = "p")]
        public string Pid { get; set; }

        /// <summary>
        /// Key n fills ModeNet and key m fills Mode; the two are separate fields.
        /// </summary>
        [JsonProperty(PropertyName = "n")]
        public int? ModeNet { get; set; }

        [JsonProperty(PropertyName = "s")]
        public int? GatewayType { get; set; }

        [JsonProperty(PropertyName = "a")]
        public int? Fucntion { get; set; }
    }
}
