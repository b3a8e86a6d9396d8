/*
 * Defines three JSON shapes, all with string values. FunctionalTestModel carries an ssid and
 * password pair. GetWiFiModuleDataModel reads the ap, cc, ffs and sn keys, and the HomeKit variant
 * reads only sn and cc.
 */
using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
	public class FunctionalTestModel
	{
		[JsonProperty(PropertyName = "ssid")]
		public string SSID { get; set; }

		[JsonProperty(PropertyName = "password")]
		public string Password { get; set; }
	}

	public class GetWiFiModuleDataModel
	{
        [JsonProperty(PropertyName = "ap")]
        public string Ap { get; set; }

        [JsonProperty(PropertyName = "cc")]
        public string CountryCode { get; set; }

        [JsonProperty(PropertyName = "ffs")]
        public string FfsRecord { get; set; }

        [JsonProperty(PropertyName = "sn")]
        public string ModuleSN { get; set; }
    }

	public class GetHomeKitWiFiModuleDataModel
	{
        [JsonProperty(PropertyName = "sn")]
        public string ModuleSN { get; set; }

        [JsonProperty(PropertyName = "cc")]
        public string CountryCode { get; set; }
    }
}
