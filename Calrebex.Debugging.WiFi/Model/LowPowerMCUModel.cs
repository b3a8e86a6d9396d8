/*
 * A bindable model holding a DpPickType selection and a checkable list of integer items. Each
 * setter replaces its value and raises a change notification.
 */
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.WiFi.Model
{
    public class LowPowerMCUModel : BaseModel
    {
        /// <summary>
        /// Created up front so bindings to DpPickType have an object before any assignment.
        /// </summary>
        private SelectType dpPickType = new SelectType();//DP\ID信息类型
        /// <summary>
        /// Starts null until a list is assigned through DpInfoList.
        /// </summary>
        private ObservableCollection<CommonCheckModel<int>> dpInfoList;

        public SelectType DpPickType
        {
            get => dpPickType;
            set
            {
                dpPickType = value;
                RaisePropertyChanged(() => DpPickType);
            }
        }

        public ObservableCollection<CommonCheckModel<int>> DpInfoList
        {
            get => dpInfoList;
            set
            {
                dpInfoList = value;
                RaisePropertyChanged(() => DpInfoList);
            }
        }
    }
}
