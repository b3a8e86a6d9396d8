/*
 * Bindable check-box entry holding a key of type T, a display name and a checked flag; DisplayName
 * and IsChecked notify on change, Key does not.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>公用的中的复选框模型</summary>
    public class CommonCheckModel<T> : ObservableObject
    {
        private string displayName;
        /// <summary> 用来绑定前台的值</summary>
        public T Key { get; set; }
        /// <summary> 前台显示的名称</summary>
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; RaisePropertyChanged(() => DisplayName); }
        }
        private bool isChecked = false;
        /// <summary>前台是否选中</summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged(() => IsChecked);
                // Only for EquipmentCapacityType keys named WithDPFunction is the new checked
                // state also broadcast under SendWithDPFunctionChgCmd, after the property
                // notification; && short-circuits, so Key.ToString runs only for that enum key,
                // which is a value type and never null.
                if (typeof(EquipmentCapacityType) == typeof(T) &&
                    Key.ToString() == EquipmentCapacityType.WithDPFunction.ToString())
                {
                    Messenger.Default.Send(isChecked, GlobalMessageCmd.SendWithDPFunctionChgCmd);
                }
            }
        }
    }
}
