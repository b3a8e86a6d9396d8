/*
 * View model for the single BLE module debugging page. The constructor shares one
 * SingleModuleModel between the base class, the view and SingleModuleBLL, and the command
 * properties forward user actions to that BLL. Register subscribes to Messenger for data-point and
 * language messages. ChangeLanguage rebuilds the enum combo lists while keeping their selected
 * keys. ImportOtaFile accepts a file path only when the file is non-empty.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Calrebex.Debugging.BLE.BLL;
using Calrebex.Debugging.BLE.Model;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.BLE.ViewModel
{
    /// <summary>
    /// 模组单品子模块
    /// </summary>
    public class SingleModuleViewModel : AppBaseViewModel
    {
        //激活蓝牙模组
        public RelayCommand QueryProInfoCommand
        {
            // Unless a setter has stored a command, each read builds a new RelayCommand bound to
            // dataBLL.QueryProInfo and does not cache it. The other command properties follow the
            // same pattern.
            get
            {
                if (_queryProInfoCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryProInfo, false);
                }
                return _queryProInfoCommand;
            }
            set
            {
                _queryProInfoCommand = value;
            }
        }


        //设置工作模式
        public RelayCommand WorkModeCommand
        {
            get
            {
                if (_workModeCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryWorkMode, false);
                }
                return _workModeCommand;
            }
            set
            {
                _workModeCommand = value;
            }
        }

        //设置工作状态
        public RelayCommand WorkStatusCommand
        {
            get
            {
                if (_workStatusCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryWorkStatus, false);
                }
                return _workStatusCommand;
            }
            set
            {
                _workStatusCommand = value;
            }
        }

        //上报工作状态
        public RelayCommand StatusCommand
        {
            get
            {
                if (_statusCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryStatus, false);
                }
                return _statusCommand;
            }
            set
            {
                _statusCommand = value;
            }
        }

        //导入Ota文件
        public RelayCommand ImportOtaFileCommand
        {
            get
            {
                if (_importOtaFileCommand == null)
                {
                    // Unlike the other commands, this one runs this class's ImportOtaFile and not
                    // a BLL method.
                    return new RelayCommand(ImportOtaFile, false);
                }
                return _importOtaFileCommand;
            }
            set
            {
                _importOtaFileCommand = value;
            }
        }


        //发起Ota升级
        public RelayCommand StartOtaUpgradeCommand
        {
            get
            {
                if (_startOtaUpgradeCommand == null)
                {
                    return new RelayCommand(dataBLL.StartOtaUpgrade, false);
                }
                return _startOtaUpgradeCommand;
            }
            set
            {
                _startOtaUpgradeCommand = value;
            }
        }


        //获取Mcu固件版本
        public RelayCommand McuVersionCommand
        {
            get
            {
                if (_mcuVersionCommand == null)
                {
                    return new RelayCommand(dataBLL.QueryMcuVersion, false);
                }
                return _mcuVersionCommand;
            }
            set
            {
                _mcuVersionCommand = value;
            }
        }

        public SingleModuleModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }


        /// <summary>
        /// Created by a field initializer, so it exists before the constructor body runs and before
        /// any command getter binds to its methods.
        /// </summary>
        private SingleModuleBLL dataBLL = new SingleModuleBLL();

        /// <summary>
        /// 模组属性
        /// </summary>
        private SingleModuleModel dataModel = new SingleModuleModel();

        /// <summary>
        /// These backing fields stay null unless a setter assigns them, which makes the getters
        /// build fresh commands.
        /// </summary>
        private RelayCommand _queryProInfoCommand;

        private RelayCommand _workModeCommand;

        private RelayCommand _workStatusCommand;

        private RelayCommand _statusCommand;

        private RelayCommand _importOtaFileCommand;

        private RelayCommand _startOtaUpgradeCommand;

        private RelayCommand _mcuVersionCommand;

        public SingleModuleViewModel()
        {
            // Set before the model is handed to the base class and the BLL, so both see this
            // protocol version string from the start.
            DataModel.ProVer = "1.0.0";
            baseModel = DataModel;
            baseBLL = dataBLL;
            // The BLL gets the same model instance as the view, so values it writes show up in the
            // bindings.
            dataBLL.DataModel = DataModel;

            StartOrStopDebuggingHandler = StartOrStopDebugging;
            // The protocol and enum lists are filled here, before the view binds, so the selected
            // items are never null. ChangeLanguage uses the configured language for the first
            // build.
            InitProtocolVersion();
            ChangeLanguage(GlobalParas.CurrentConf.Language);
            InitDataSet();
        }

        /// <summary>
        /// Adds one entry with key 0 and selects it. A second call would append a duplicate but
        /// still select index 0.
        /// </summary>
        private void InitProtocolVersion()
        {
            ComboBoxInfoModel<int> model = new ComboBoxInfoModel<int>();
            model.Key = 0;
            model.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(model);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }


        /// <summary>
        /// Assigned as StartOrStopDebuggingHandler in the constructor. True starts dataBLL and
        /// false stops it.
        /// </summary>
        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
                dataBLL.Start();
            else
                dataBLL.Stop();
        }

        /// <summary>
        /// Not called by the constructor. Data-point messages arrive only under the token formed by
        /// DataPointName plus DpMsgEndPart.
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) => DownDpInfo(msg), false);
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg), false);
        }

        private void InitWorkStatus()
        {
            // Saves the current key before the list is rebuilt. On the first run WorkStatus is
            // null, so the key falls back to 0.
            var key = DataModel.WorkStatus?.Key ?? 0;
            DataModel.WorkStatusList = GetEnumShowList<ModuleWorkStatus>();
            // If the saved key is in the new list, that item is reselected: a status with key 2
            // stays selected after a language switch and only its text changes. Otherwise the
            // first item is used, which needs the list to have at least one entry.
            DataModel.WorkStatus = DataModel.WorkStatusList.FirstOrDefault(p => p.Key == key) ?? DataModel.WorkStatusList[0];
        }

        private void InitRssiResult()
        {
            // On the first run the selection defaults to ResultType.Fail. After that the previous
            // choice is kept in the same way as the work status.
            var key = DataModel.RssiResult?.Key ?? ResultType.Fail;
            DataModel.RssiResultList = GetEnumShowList<ResultType>();
            DataModel.RssiResult = DataModel.RssiResultList.FirstOrDefault(p => p.Key == key) ?? DataModel.RssiResultList[0];
        }


        /// <summary>语言修改触发事件</summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets 40 and every other language gets 80. The enum lists are then rebuilt so
            // their display names match the new language.
            if (type == LanguageType.English)
                DataModel.IntervalWidth = 40;
            else
                DataModel.IntervalWidth = 80;
            InitWorkStatus();
            InitRssiResult();
        }

        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // Data-point messages are dropped silently while the port connection is not open.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            DownDpInfo(dpInfo.ToList(), dataBLL.SendDpInfo, "");
        }

        /// <summary>导入Ota文件</summary>
        private void ImportOtaFile()
        {

            // A null or empty path returns at once and leaves the previous OtaFilePath unchanged.
            string filePath = FileHelp.BrowseFilePath();
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            // Cleared before the size check, so rejecting an empty file also removes the earlier
            // selection instead of keeping it.
            DataModel.OtaFilePath = "";

            //检验文件是否为空
            FileInfo fi = new FileInfo(filePath);
            // A zero-length file shows the localized Msg_FileDataIsNull message through Messenger
            // and returns with OtaFilePath still empty.
            if (fi.Length == 0)
            {
                Messenger.Default.Send(SingletonInfo.GetInstance().globalresdic["Msg_FileDataIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            DataModel.OtaFilePath = filePath;
        }


    }
}
