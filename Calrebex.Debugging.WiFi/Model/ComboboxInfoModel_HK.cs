/*
 * Attaches a deserialized Service to a non-generic combo-box item, so a selection carries that
 * service's data.
 */
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.WiFi.Model
{
    public class ComboboxInfoModel_HK : ComboboxInfoModel
    {
        public Service DataItem { get; set; }
    }
}
