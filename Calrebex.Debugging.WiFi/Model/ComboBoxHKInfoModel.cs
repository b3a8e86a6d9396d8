/*
 * Adds a settable FeatureType string to the generic combo-box item model and inherits everything
 * else.
 */
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.WiFi.Model
{
    public class ComboBoxHKInfoModel<T> : ComboBoxInfoModel<T>
    {
        public string FeatureType { get; set; }
    }
}
