/*
 * Holds the state of the module debugging screen as pairs of an option list and its chosen entry
 * for network status, unbound result, function test result and function test error, plus an RSSI
 * reading. Each setter stores the value and raises a change notification through BaseModel every
 * time, with no equality check. SMeshModuleViewModel rebuilds each list and then reassigns the
 * matching chosen entry, so a list and its selection change through two separate notifications.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.DorriLix.Model
{
    public class SMeshModuleModel : BaseModel
    {
        /// <summary>
        /// 模块组网状态集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleNetStatus>> devNetStatusList;
        /// <summary>
        /// Assigning a new collection is what raises this property's notification; items added to
        /// an existing ObservableCollection notify through the collection itself instead.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ModuleNetStatus>> DevNetStatusList
        {
            get { return devNetStatusList; }
            set
            {
                devNetStatusList = value;
                RaisePropertyChanged(() => DevNetStatusList);
            }
        }
        /// <summary>
        /// 模块组网状态
        /// </summary>
        private ComboBoxInfoModel<ModuleNetStatus> devNetStatus;
        /// <summary>
        /// Meant to be an entry of DevNetStatusList; the view model reselects it by matching key
        /// after each rebuild and falls back to the list's first entry.
        /// </summary>
        public ComboBoxInfoModel<ModuleNetStatus> DevNetStatus
        {
            get { return devNetStatus; }
            set
            {
                devNetStatus = value;
                RaisePropertyChanged(() => DevNetStatus);
            }
        }

        /// <summary>
        /// 模块离网情况集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> moduleUnboundResultList;
        /// <summary>
        /// Unbound and function results use the same ResultType options but are held as separate
        /// collection instances, so rebuilding one list leaves the other untouched.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ResultType>> ModuleUnboundResultList
        {
            get { return moduleUnboundResultList; }
            set
            {
                moduleUnboundResultList = value;
                RaisePropertyChanged(() => ModuleUnboundResultList);
            }
        }
        /// <summary>
        /// 模块离网情况
        /// </summary>
        private ComboBoxInfoModel<ResultType> moduleUnboundResult;
        public ComboBoxInfoModel<ResultType> ModuleUnboundResult
        {
            get { return moduleUnboundResult; }
            set
            {
                moduleUnboundResult = value;
                RaisePropertyChanged(() => ModuleUnboundResult);
            }
        }

        /// <summary>
        /// 功能测试情况集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ResultType>> funcResultList;
        public ObservableCollection<ComboBoxInfoModel<ResultType>> FuncResultList
        {
            get { return funcResultList; }
            set
            {
                funcResultList = value;
                RaisePropertyChanged(() => FuncResultList);
            }
        }
        /// <summary>
        /// 功能测试情况
        /// </summary>
        private ComboBoxInfoModel<ResultType> funcResult;
        /// <summary>
        /// Selected from FuncResultList by key in the view model, defaulting to Fail when nothing
        /// was chosen before.
        /// </summary>
        public ComboBoxInfoModel<ResultType> FuncResult
        {
            get { return funcResult; }
            set
            {
                funcResult = value;
                RaisePropertyChanged(() => FuncResult);
            }
        }
        /// <summary>
        /// 功能测试错误提示集合
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<DorriLixFuncTestErrType>> funcErrorList;
        public ObservableCollection<ComboBoxInfoModel<DorriLixFuncTestErrType>> FuncErrorList
        {
            get { return funcErrorList; }
            set
            {
                funcErrorList = value;
                RaisePropertyChanged(() => FuncErrorList);
            }
        }
        /// <summary>
        /// 功能测试错误提示
        /// </summary>
        private ComboBoxInfoModel<DorriLixFuncTestErrType> funcError;
        /// <summary>
        /// The view model rebuilds this selection right after FuncResult, defaulting to
        /// RSSIIsNotScanned when nothing was chosen before.
        /// </summary>
        public ComboBoxInfoModel<DorriLixFuncTestErrType> FuncError
        {
            get { return funcError; }
            set
            {
                funcError = value;
                RaisePropertyChanged(() => FuncError);
            }
        }

        /// <summary>
        /// Signal strength as a plain integer, zero until assigned; the setter enforces no range.
        /// </summary>
        private int rssiValue = 0;
        public int RssiValue
        {
            get { return rssiValue; }
            set
            {
                rssiValue = value;
                RaisePropertyChanged(() => RssiValue);
            }
        }
    }
}
