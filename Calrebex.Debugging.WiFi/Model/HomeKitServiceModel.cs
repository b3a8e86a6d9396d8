/*
 * Newtonsoft.Json shapes for a product catalogue. The root "product" array holds products, each
 * product lists services, and each service lists features; JsonProperty maps the JSON keys onto
 * differently named C# properties.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    public class HomeKitServiceModel
    {
        [JsonProperty("product")]
        public List<HKDataItem> HK_Data { get; set; }
    }

    public class HKDataItem
    {
        [JsonProperty("pro_name")]
        public string ProName { get; set; }

        [JsonProperty("pro_num")]
        public string ProNumber { get; set; }

        [JsonProperty("services")]
        public List<Service> Services { get; set; }
    }

    /// <summary>
    /// Keys missing from the JSON leave these properties null, so Features may be null rather than
    /// empty.
    /// </summary>
    public class Service
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("mark")]
        public string Mark { get; set; }
        [JsonProperty("features")]
        public List<Feature> Features { get; set; }
    }

    public class Feature
    {
        [JsonProperty("feature_name")]
        public string FeatureName { get; set; }
        [JsonProperty("feature_mark")]
        public string FeatureMark { get; set; }
        [JsonProperty("feature_type")]
        public string FeatureType { get; set; }
        [JsonProperty("feature_mode")]
        public string FeatureMode { get; set; }
        [JsonProperty("feature_flag")]
        public string FeatureFlag { get; set; }
    }


    /// <summary>
    /// A separate shape for one feature-value entry; the JSON key char_str binds to FeatureMark.
    /// </summary>
    public class FeatureValueModel
    {
        [JsonProperty("service_serial")]
        public int ServiceSerial { get; set; }
        
        [JsonProperty("char_str")]
        public string FeatureMark { get; set; }

        [JsonProperty("val_type")]
        public int FeatureValueType { get; set; }

        /// <summary>
        /// Bound from the valid_val JSON array; it stays null when that key is absent.
        /// </summary>
        [JsonProperty("valid_val")]
        public int[] FeatureValue { get; set; }
    }
}
