/*
 * Weather payload held as a list under data, each entry a key, a value and a forecast string;
 * ForecastDays stays null when forecast is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Calrebex.Debugging.Common.Model
{
    public class WeatherModel
    {
        [JsonProperty("data")]
        public List<WeatherDetailModel> Data { get; set; }
    }

    public class WeatherDetailModel
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("forecast")]
        public string ForecastDays { get; set; }
    }
}
