/*
 * JSON body for serial-port network setup: key s carries the Wi-Fi SSID, p the password and t a
 * token, all as strings.
 */
using Newtonsoft.Json;
namespace Calrebex.Debugging.Common.Model
{
    public class SerialPortConfNetModel
    {
        /// <summary>
        /// Wi-Fi SSID
        /// </summary>
        [JsonProperty(PropertyName = "s")]
        public string SSID { get; set; }

        /// <summary>
        /// Wi-Fi 密码
        /// </summary>
        [JsonProperty(PropertyName = "p")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "t")]
        public string Token { get; set; }
    }
}
