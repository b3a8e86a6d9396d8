/*
 * Newtonsoft maps the short JSON keys n, t and c to phone number, time and message text, both when
 * reading and when writing.
 */
using Newtonsoft.Json;

namespace Calrebex.Debugging.CAT.Model
{
    /// <summary>
    /// 短信通知（n：号码，t：时间，c：内容）
    /// </summary>
    public class SMSNotifyModel
    {
        [JsonProperty("n")]
        public string PhoneNumber { get; set; }

        [JsonProperty("t")]
        public string Time { get; set; }

        [JsonProperty("c")]
        public string Message { get; set; }
    }
}
