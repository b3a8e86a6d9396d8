/*
 * View model for a mesh module debugging screen that links one shared MeshModuleModel to a
 * MeshModuleBLL. The constructor gives the same model instance to the base class and the BLL,
 * routes start/stop requests to the BLL, fills the protocol version list, applies the current
 * language and then calls InitDataSet. Register subscribes to messenger messages. Data point
 * command lists are passed to the BLL only while its port connection is open, and language changes
 * reset the layout width and rebuild the work status list. The three commands call BLL query or
 * send methods.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.BLE.BLL;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.BLE.ViewModel
{
    /// <summary>
    /// Mesh组件ViewModel
    /// </summary>
    public class MeshModuleViewModel : AppBaseViewModel
    {
        private MeshModuleBLL dataBLL = new MeshModuleBLL();

        public MeshModuleModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        private MeshModuleModel dataModel = new MeshModuleModel();

        public MeshModuleViewModel()
        {
            DataModel.ProVer = "1.0.0";

            baseModel = DataModel;
            baseBLL = dataBLL;

            // The BLL holds the same model instance as the view, so values it writes there appear
            // in the bindings.
            dataBLL.DataModel = DataModel;

            StartOrStopDebuggingHandler = StartOrStopDebugging;
            InitProtocolVersion();
            ChangeLanguage(GlobalParas.CurrentConf.Language);
            InitDataSet();
        }

        /// <summary>
        /// 初始化协议版本
        /// </summary>
        private void InitProtocolVersion()
        {
            ComboBoxInfoModel<int> type = new ComboBoxInfoModel<int>();
            type.Key = 0;
            type.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(type);

            // Selects the single entry just added, whose key is 0.
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
                dataBLL.Start();
            else
                dataBLL.Stop();
        }

        /// <summary>
        ///  初始化模块工作状态
        /// </summary>
        private void InitModuleWorkStatus()
        {
            // Keeps the current selection across a rebuild. For example, if BindedConnected is
            // selected when the language changes, it is selected again in the new list. With no
            // selection, the default enum value is looked up, and the first item is used if it is
            // not in the list.
            ModuleWorkStatus key = DataModel.ModuleWorkStatus?.Key ?? default(ModuleWorkStatus);
            // Only the Unbound and BindedConnected states are offered. The list is rebuilt, not
            // edited, so display names from GetEnumShowList are taken again.
            DataModel.ModuleWorkStatusList = new ObservableCollection<ComboBoxInfoModel<ModuleWorkStatus>>(
                GetEnumShowList<ModuleWorkStatus>().Where(p => p.Key == ModuleWorkStatus.Unbound || p.Key == ModuleWorkStatus.BindedConnected));
            DataModel.ModuleWorkStatus = DataModel.ModuleWorkStatusList.FirstOrDefault(p => p.Key == key) ?? DataModel.ModuleWorkStatusList[0];
        }

        public void Register()
        {
            // The token combines DataPointName with DpMsgEndPart, so this instance only receives
            // lists sent for its own data point name.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, msg => DownDpInfo(msg));

            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets an IntervalWidth of 40 and every other language gets 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }

            InitModuleWorkStatus();
        }

        private void DownDpInfo( ObservableCollection<DPCmdInfo> dpInfo)
        {
            // While the port is closed the incoming list is dropped, not queued.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // The list is copied and handed to the shared DownDpInfo overload with the BLL's
            // SendDpInfo as the sending step.
            DownDpInfo(dpInfo.ToList(), dataBLL.SendDpInfo);
        }

        #region  发送产品信息指令RelayCommand

        //定义成员变量
        private RelayCommand queryProInfoCommand;

        /// <summary>
        /// 发送产品信息指令
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            get
            {
                // While the field is unset, every read builds a new command. A command assigned
                // through the setter is returned instead.
                if (queryProInfoCommand == null)
                {
                    return new RelayCommand(() => dataBLL.QueryProInfo());
                }
                return queryProInfoCommand;
            }
            set { queryProInfoCommand = value; }
        }

        #endregion

        #region  发送工作状态指令RelayCommand

        //定义成员变量
        private RelayCommand workStatusCommand;

        /// <summary>
        /// 发送工作状态指令
        /// </summary>
        public RelayCommand WorkStatusCommand
        {
            get
            {
                if (workStatusCommand == null)
                {
                    return new RelayCommand(() => dataBLL.SendWorkStatus());
                }
                return workStatusCommand;
            }
            set { workStatusCommand = value; }
        }

        #endregion

        #region 查询Wi-Fi状态指令RelayCommand

        //定义成员变量
        private RelayCommand statusCommand;

        /// <summary>
        /// 查询Wi-Fi状态指令
        /// </summary>
        public RelayCommand StatusCommand
        {
            get
            {
                if (statusCommand == null)
                {
                    return new RelayCommand(() => dataBLL.QueryStatus());
                }
                return statusCommand;
            }
            set { statusCommand = value; }
        }

        #endregion
    }
}
