/*
 * Drives the NB module page, where the PC plays the module: it owns one NBModuleModel and one
 * NBModuleBLL and links them so that the base view model and the business layer work on the same
 * model instance. The constructor fills the combo-box lists (protocol version, CESQ values and
 * enum lists) and selects their first or default items. Each command forwards to a dataBLL method,
 * start and stop reach dataBLL through StartOrStopDebuggingHandler, and Register subscribes to
 * Messenger for DP data and language changes. Incoming DP lists are sent only while the BLL's port
 * is open, and a language change rebuilds the enum lists while keeping each selection by key.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.NB.BLL;
using Calrebex.Debugging.NB.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.NB.ViewModel
{
    /// <summary>
    /// NB模组调试（PC模拟模组）
    /// </summary>
    public class NBModuleViewModel : AppBaseViewModel
    {
        #region 数据
        /// <summary>
        /// Business layer; the constructor gives it DataModel and hands it to the base as baseBLL,
        /// so both work with this one instance.
        /// </summary>
        private NBModuleBLL dataBLL = new NBModuleBLL();
        private NBModuleModel dataModel = new NBModuleModel();
        public NBModuleModel DataModel
        {
            get { return dataModel; }
            // Replacing the model only updates this field and notifies; the references given to
            // the base and dataBLL in the constructor keep the instance set there.
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }
        #endregion

        #region RelayCommand
        private RelayCommand queryProInfoCommand;
        private RelayCommand devNetStatusCommand;
        private RelayCommand electricQuantityDetectionCommand;

        /// <summary>
        /// 查询产品信息-------->QueryProInfo
        /// </summary>
        public RelayCommand QueryProInfoCommand
        {
            // While queryProInfoCommand is null, each read builds a new RelayCommand over
            // dataBLL.QueryProInfo and does not store it; a command assigned through the setter is
            // returned instead.
            get { return queryProInfoCommand == null ? new RelayCommand(dataBLL.QueryProInfo, false) : queryProInfoCommand; }
            set { queryProInfoCommand = value; }
        }

        /// <summary>
        /// 发送设备网络状态-------->QueryDevNetStatus
        /// </summary>
        public RelayCommand DevNetStatusCommand
        {
            // Same pattern as QueryProInfoCommand, over dataBLL.QueryDevNetStatus.
            get { return devNetStatusCommand == null ? new RelayCommand(dataBLL.QueryDevNetStatus, false) : devNetStatusCommand; }
            set { devNetStatusCommand = value; }
        }

        /// <summary>
        /// 电量检测-------->ElectricQuantityDetection
        /// </summary>
        public RelayCommand ElectricQuantityDetectionCommand
        {
            // Same pattern again, over dataBLL.ElectricQuantityDetection.
            get { return electricQuantityDetectionCommand == null ? new RelayCommand(dataBLL.ElectricQuantityDetection, false) : electricQuantityDetectionCommand; }
            set { electricQuantityDetectionCommand = value; }
        }
        #endregion

        #region 初始化数据
        public NBModuleViewModel()
        {
            DataModel.ProVer = "1.0.0";
            baseModel = DataModel;
            baseBLL = dataBLL;
            dataBLL.DataModel = DataModel;
            // Hooks StartOrStopDebugging into the base handler, which maps true to dataBLL.Start
            // and false to dataBLL.Stop.
            StartOrStopDebuggingHandler = StartOrStopDebugging;
            InitProtocolVersion();
            InitDataSet();
            InitCESQ();
            // Runs once here with the configured language; since nothing is selected yet, each
            // enum list falls back to its default key.
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        private void InitProtocolVersion()
        {
            // Only one protocol version is offered, key 0 shown as "0", and it is selected at
            // once.
            ComboBoxInfoModel<int> nodeInfo = new ComboBoxInfoModel<int>();
            nodeInfo.Key = 0;
            nodeInfo.DisplayName = "0";
            DataModel.ProtocolVersionList.Add(nodeInfo);
            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }

        /// <summary>
        /// CESQ参数（3GPP TS 27.007 +CESQ）：rxlev、ber、rscp、ecno、rsrq、rsrp，末项为“未知”
        /// </summary>
        private void InitCESQ()
        {
            // Each list is 0..max followed by the unknown value; for example GetValueList(63, 99)
            // gives 0 to 63 plus 99, which is 65 entries.
            DataModel.SignalStrengthLevelList = GetValueList(63, 99);
            DataModel.ChannelBitErrPercentageList = GetValueList(7, 99);
            DataModel.ReceivingSignalList = GetValueList(96, 255);
            DataModel.EcNoList = GetValueList(49, 255);
            DataModel.ReferenceSignalQualityList = GetValueList(34, 255);
            DataModel.SignalReceivingPowerList = GetValueList(97, 255);
            // Every selection starts at index 0, the value 0, not at the unknown value.
            DataModel.SignalStrengthLevel = DataModel.SignalStrengthLevelList[0];
            DataModel.ChannelBitErrPercentage = DataModel.ChannelBitErrPercentageList[0];
            DataModel.ReceivingSignal = DataModel.ReceivingSignalList[0];
            DataModel.EcNo = DataModel.EcNoList[0];
            DataModel.ReferenceSignalQuality = DataModel.ReferenceSignalQualityList[0];
            DataModel.SignalReceivingPower = DataModel.SignalReceivingPowerList[0];
        }

        /// <summary>
        /// Key and DisplayName both come from the number; Enumerable.Range(0, max + 1) yields max +
        /// 1 values, so GetValueList(7, 99) gives 0,1,...,7,99, and a max below -1 makes Range
        /// throw.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<int>> GetValueList(int max, int unknown)
        {
            var list = new ObservableCollection<ComboBoxInfoModel<int>>();
            foreach (var i in Enumerable.Range(0, max + 1).Concat(new[] { unknown }))
            {
                list.Add(new ComboBoxInfoModel<int> { Key = i, DisplayName = i.ToString() });
            }
            return list;
        }

        private void StartOrStopDebugging(bool isStart)
        {
            if (isStart)
            {
                dataBLL.Start();
            }
            else
            {
                dataBLL.Stop();
            }
        }

        /// <summary>
        /// 接收外部数据的处理
        /// </summary>
        public void Register()
        {
            // DP lists arrive under a token made of DataPointName plus DpMsgEndPart, so this page
            // only receives messages sent with that combined token.
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) => DownDpInfo(msg), false);
            // Language changes rebuild the localized combo lists through ChangeLanguage.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) => ChangeLanguage(msg), false);
        }

        /// <summary>
        /// 下发DP数据
        /// </summary>
        private void DownDpInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // With the port closed, incoming DP data is dropped without being sent.
            if (dataBLL.PortSever.ConnectEntity.IsOpen == false)
            {
                return;
            }
            // Copies the collection to a List and lets the base overload send it through
            // dataBLL.SendDpInfo.
            DownDpInfo(dpInfo.ToList(), dataBLL.SendDpInfo, "");
        }

        /// <summary>
        /// 改变语言：重新生成各下拉框，保留原选中项
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // English gets interval width 40; every other language gets 80.
            if (type == LanguageType.English)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }
            // The key is read before the list is replaced; with no selection it falls back to
            // SearchingNBNet, and a key that is missing from the new list leaves the selection
            // null.
            var devNetStatus = DataModel.DevNetStatus?.Key ?? NBDevNetStatus.SearchingNBNet;
            DataModel.DevNetStatusList = GetEnumShowList<NBDevNetStatus>();
            DataModel.DevNetStatus = DataModel.DevNetStatusList.FirstOrDefault(p => p.Key == devNetStatus);

            // Same keep-by-key step with Success as the default; T3324Result below repeats it with
            // its own list.
            var netStrengthResult = DataModel.NetStrengthResult?.Key ?? ResultType.Success;
            DataModel.NetStrengthResultList = GetEnumShowList<ResultType>();
            DataModel.NetStrengthResult = DataModel.NetStrengthResultList.FirstOrDefault(p => p.Key == netStrengthResult);

            // Falls back to Bound when nothing was selected.
            var bindingStatus = DataModel.BindingStatus?.Key ?? BindingState.Bound;
            DataModel.BindingStatusList = GetEnumShowList<BindingState>();
            DataModel.BindingStatus = DataModel.BindingStatusList.FirstOrDefault(p => p.Key == bindingStatus);

            var t3324Result = DataModel.T3324Result?.Key ?? ResultType.Success;
            DataModel.T3324ResultList = GetEnumShowList<ResultType>();
            DataModel.T3324Result = DataModel.T3324ResultList.FirstOrDefault(p => p.Key == t3324Result);
        }
        #endregion
    }
}
