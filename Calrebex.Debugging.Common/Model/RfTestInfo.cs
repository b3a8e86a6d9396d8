/*
 * Holds an RF test result read from JSON: key ret becomes a bool and rssi is kept as a string.
 */
using Newtonsoft.Json;

namespace Calrebex.Debugging.Common.Model
{
    // Rf
    public class RfTestInfo
    {
        [JsonProperty(PropertyName = "ret")]
        public bool Ret { get; set; }

        [JsonProperty(PropertyName = "rssi")]
        public string Rssi { get; set; }
    }
}
