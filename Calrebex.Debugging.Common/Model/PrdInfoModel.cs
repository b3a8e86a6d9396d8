/*
 * Reads device product info from JSON with short keys into strings and nullable ints. A key the
 * device leaves out stays null, so an absent value can be told apart from zero.
 */
using Newtonsoft.Json;
namespace Calrebex.Debugging.Common.Model
{
    public class PrdInfoModel
    {
        [JsonProperty(PropertyName = "p")]
        public string Pid { get; set; }

        [JsonProperty(PropertyName = "v")]
        public string Ver { get; set; }

        /// <summary>
        /// 当前网络模式
        /// </summary>
        [JsonProperty(PropertyName = "m")]
        public int? Mode { get; set; }

        /// <summary>
        /// 当前模式运行的时间
        /// </summary>
        [JsonProperty(PropertyName = "mt")]
        public int? SwitchTime { get; set; }

        /// <summary>
        /// 网络模式
        /// </summary>
        [JsonProperty(PropertyName = "n")]
        public int? NetMode { get; set; }

        [JsonProperty(PropertyName = "ir")]
        public string IRInfo { get; set;}

        [JsonProperty(PropertyName = "low")]
        public int? LowFlag { get; set; }

        [JsonProperty(PropertyName = "cap")]
        public int? Capacity { get; set; }

        /// <summary>
        /// PowerConsumptionMode, IRInfo and ConnCloudMode are held as strings, unlike the nullable
        /// int fields around them.
        /// </summary>
        [JsonProperty(PropertyName = "s")]
        public string PowerConsumptionMode { get; set; }

		/// <summary>
		/// 连接云模式
		/// </summary>
        [JsonProperty(PropertyName = "c")]
        public string ConnCloudMode { get; set; }

        [JsonProperty(PropertyName = "vt")]
        public int? FirmType { get; set; }
    }
}
