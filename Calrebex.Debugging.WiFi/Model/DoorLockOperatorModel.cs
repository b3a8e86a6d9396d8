using Newtonsoft.Json;

namespace Calrebex.Debugging.WiFi.Model
{
    /// <summary>
    /// Serialized with Newtonsoft.Json. The JSON key names come from the JsonProperty attributes,
    /// so renaming a property keeps the JSON key, but editing an attribute string changes it.
    /// </summary>
    public class DoorLockOperatorModel
    {
        /// <summary>
        /// 操作方式
        /// </summary>
        [JsonProperty("cxcc")]
        public string OperatorType { get; set; }

        /// <summary>
        /// 绑定厂家ID
        /// </summary>
        [JsonProperty("id")]
        public string CompanyCode { get; set; }
        /// <summary>
        /// appkey（当 type=2,即酒店类型,必填 否则必传空）
        /// </summary>
        [JsonProperty("appkey")]
        public string AppKey { get; set; }

        /// <summary>
        /// aeskey（当 type=2 并且 cxcc=4，必填 否则必传空)
        /// </summary>
        [JsonProperty("aeskey")]
        public string AesKey { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [JsonProperty("type")]
        public string DeviceType { get; set; }
    }
}
