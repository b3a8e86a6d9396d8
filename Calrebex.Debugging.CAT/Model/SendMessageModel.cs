/*
 * Same shape as SMSNotifyModel without the time: only the JSON keys n and c are mapped.
 */
using Newtonsoft.Json;

namespace Calrebex.Debugging.CAT.Model
{
    /// <summary>
    /// 发送短信（n：号码，c：内容）
    /// </summary>
    public class SendMessageModel
    {
        [JsonProperty("n")]
        public string PhoneNumber { get; set; }

        [JsonProperty("c")]
        public string Message { get; set; }
    }
}
