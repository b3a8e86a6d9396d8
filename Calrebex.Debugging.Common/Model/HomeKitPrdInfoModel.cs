/*
 * Reads HomeKit product info from JSON: p fills Pid, v fills Ver, and pt fills the integer
 * HomeKitPrd, which is 0 when pt is absent.
 */
using Newtonsoft.Json;


namespace Calrebex.Debugging.Common.Model
{
	public class HomeKitPrdInfoModel
	{

        [JsonProperty(PropertyName = "p")]
        public string Pid { get; set; }

        [JsonProperty(PropertyName = "v")]
        public string Ver { get; set; }

        [JsonProperty(PropertyName = "pt")]
        public int HomeKitPrd { get; set; }
    }
}
