/*
 * Binds one module work status choice: a collection of ModuleWorkStatus options and the currently
 * selected option, each setter storing the value and then raising change notification for its own
 * property. The selection is never checked against the list, and both start null because no
 * constructor fills them.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    public class MeshModuleModel : BaseModel
    {
        private ObservableCollection<ComboBoxInfoModel<ModuleWorkStatus>> moduleWorkStatusList;
        /// <summary>
        /// 模块工作状态
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ModuleWorkStatus>> ModuleWorkStatusList
        {
            get { return moduleWorkStatusList; }
            set { moduleWorkStatusList = value; RaisePropertyChanged(() => ModuleWorkStatusList); }
        }
        private ComboBoxInfoModel<ModuleWorkStatus> moduleWorkStatus;
        /// <summary>
        /// 运行状态
        /// </summary>
        public ComboBoxInfoModel<ModuleWorkStatus> ModuleWorkStatus
        {
            get { return moduleWorkStatus; }
            set { moduleWorkStatus = value; RaisePropertyChanged(() => ModuleWorkStatus); }
        }
       
    }
}
