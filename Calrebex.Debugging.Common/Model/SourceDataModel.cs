/*
 * Reads key-value string pairs from JSON, with SelectDataJsonModel wrapping them in a list under
 * the data key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Calrebex.Debugging.Common.Model
{
    public class SourceDataModel
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class SelectDataJsonModel
    {
        [JsonProperty("data")]
        public List<SourceDataModel> Data { get; set; }
    }
}
