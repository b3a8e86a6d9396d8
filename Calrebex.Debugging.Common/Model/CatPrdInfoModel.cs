/*
 * Maps a compact product-info JSON object onto properties: key p fills Pid, v fills Ver, m fills
 * Power and apn fills Apn.
 */
using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
    public class CatPrdInfoModel
    {
        [JsonProperty(PropertyName = "p")]
        public string Pid { get; set; }

        [JsonProperty(PropertyName = "v")]
        public string Ver { get; set; }

        [JsonProperty(PropertyName = "m")]
        public int Power { get; set; }

        [JsonProperty(PropertyName = "apn")]
        public string Apn { get; set; }
    }
}
