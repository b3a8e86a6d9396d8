/*
 * Describes one data point read from JSON. The display and type fields sit on DpDataItem, and the
 * value constraints sit in a nested Property object under the property key.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

namespace Calrebex.Debugging.Common.Model
{
    public class DpDataItem
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("iconname")]
        public string Iconname { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Stays null when the JSON has no property key, so Range, Min, Max and the rest are
        /// reachable only after a null check.
        /// </summary>
        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("attr")]
        public int Attr { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// Carries no JsonProperty attribute, so Json.NET reads and writes it under its own name,
        /// CurrentVal, beside the mapped schema fields.
        /// </summary>
        public string CurrentVal { get; set; }
    }

    public class Property
    {
        [JsonProperty("range")]
        public List<string> Range { get; set; }

        [JsonProperty("label")]
        public List<string> Label { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Min, Max, Scale, Step and MaxLen are plain ints, so any of them missing from the JSON
        /// reads as 0.
        /// </summary>
        [JsonProperty("min")]
        public int Min { get; set; }

        [JsonProperty("max")]
        public int Max { get; set; }

        [JsonProperty("scale")]
        public int Scale { get; set; }

        [JsonProperty("step")]
        public int Step { get; set; }

        [JsonProperty("maxlen")]
        public int MaxLen { get; set; }
    }
}
