/*
 * Connects a ZigBee debugging screen to its business layer (ZigBeeMCUBLL) through one shared
 * ZigBeeMCUModel, which the constructor hands to both the base class and the business layer. The
 * constructor fills in defaults, the protocol-version list and the report-type list. Register then
 * subscribes to Messenger messages for language changes, data-point reports, raw hex sends and
 * exception-DP sends. Register is a separate public call, so no message is handled until it runs.
 * Each send path returns without doing anything when the serial port is closed; otherwise it
 * passes the payload and a business-layer send method to a base-class helper.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.ZigBee.BLL;
using Calrebex.Debugging.ZigBee.Model;

namespace Calrebex.Debugging.ZigBee.ViewModel
{
    /// <summary>
    /// ZigBee中间模组业务层
    /// </summary>
    public class ZigBeeMCUViewModel : AppBaseViewModel
    {
        #region 业务层
        /// <summary>
        /// The business layer and the model below are created with the view model and linked to
        /// each other in the constructor.
        /// </summary>
        private ZigBeeMCUBLL dataBLL = new ZigBeeMCUBLL();
        private ZigBeeMCUModel dataModel = new ZigBeeMCUModel();
        public ZigBeeMCUModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                // Raises change notification through an expression, so the property name passed
                // along always matches DataModel.
                this.RaisePropertyChanged(() => DataModel);
            }
        }
        #endregion

        #region 构造函数
        public ZigBeeMCUViewModel()
        {
            DataModel.ProVer = "1.0.0";

            // Defaults the OTA transfer chunk length to 50.
            DataModel.OtaTransEveryLen = 50;

            //关联屏幕绑定基类的模型
            baseModel = DataModel;
            //基础业务函数的重载
            baseBLL = dataBLL;
            //关联主界面和业务层
            dataBLL.DataModel = DataModel;

            //产品目录名字
            dataBLL.InitDir("ZigBee", "GeneralProtocol");

            //设置开始停止按钮的事件
            StartOrStopDebuggingHandler = new StartOrStopDebuggingDelegate(StartOrStopDebugging);

            //初始化
            InitProtocolVersion();

            //初始化数据集
            InitDataSet();

            //初始化配置语言
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }

        #region 协议的版本协议
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitProtocolVersion()
        {
            // Builds the only protocol-version entry, key 2, so the selection made just below
            // always finds index 0.
            ComboBoxInfoModel<int> keyValuePair = new ComboBoxInfoModel<int>()
            {
                Key = 2,
                DisplayName = "2"
            };

            DataModel.ProtocolVersionList.Add(keyValuePair);

            DataModel.ProtocolVersion = DataModel.ProtocolVersionList[0];
        }
        #endregion

        #endregion

        #region 开始或结束调试 
        /// <summary>
        /// 开始或结束调试 
        /// </summary>
        /// <param name="isStart">是否开始</param>
        private void StartOrStopDebugging(bool isStart)
        {
            // Only starting the session reaches the business layer; a stop request (false) does
            // nothing here.
            if (isStart)
            {
                //开始调试，初始化添加pid
                dataBLL.Start();
            }
        }
        #endregion

        #region 注册消息
        /// <summary>
        /// 注册消息
        /// </summary>
        public void Register()
        {
            #region 注册切换语言
            // Each subscription is keyed by a token string, and several tokens are built from
            // base-class name prefixes plus a shared suffix, so a sender must use the same
            // composed token for the message to arrive here.
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, (msg) =>
            {
                ChangeLanguage(msg);
            });
            #endregion

            #region 上报dp信息
            Messenger.Default.Register<ObservableCollection<DPCmdInfo>>(this, DataPointName + GlobalMessageCmd.DpMsgEndPart, (msg) =>
            {
                ReportDataPointInfo(msg);
            });
            #endregion

            #region 发送Hex
            Messenger.Default.Register<List<byte[]>>(this, HexSendName, (msg) =>
            {
                SendHexCmd(msg);
            });
            #endregion

            #region 异常流程
            #region 单次
            // Single-shot exception sends arrive as a list of strings; the stop message below is a
            // separate bool-typed registration.
            Messenger.Default.Register<List<string>>(this, DPExceptionName + GlobalMessageCmd.SendDpExceptionEndPart, (msg) =>
            {
                SendDpExceptionCmd(msg);
            });
            #endregion
            #region 结束
            Messenger.Default.Register<bool>(this, DPExceptionName + GlobalMessageCmd.StopDpExceptionEndPart, (msg) =>
            {
                StopSendDpExceptionCmd(msg);
            });
            #endregion 

            #endregion
        }
        #endregion

        #region  上报类型
        private void InitReportType()
        {
            // Keeps the current report-mode key, or the enum default when nothing is selected yet,
            // so the choice survives the list being rebuilt.
            ReportMode tempReportMode = DataModel.ReportType?.Key ?? default(ReportMode);

            DataModel.ReportTypeList = GetEnumShowList<ReportMode>();

            // Selects the same mode again in the new list; if no entry matches, it falls back to
            // the first entry.
            DataModel.ReportType = DataModel.ReportTypeList.FirstOrDefault(p => p.Key == tempReportMode) ?? DataModel.ReportTypeList[0];
        }
        #endregion 

        #region 语言修改
        /// <summary>
        /// Runs from the constructor and again on each LanguageChangeCmd message, rebuilding the
        /// report-type list so its display names follow the language.
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            // Chinese uses a 40 interval width and every other language uses 80, which gives
            // longer labels more room.
            if (type == LanguageType.Chinese)
            {
                DataModel.IntervalWidth = 40;
            }
            else
            {
                DataModel.IntervalWidth = 80;
            }

            InitReportType();
        }
        #endregion

        #region 发送DP点
        /// <summary>
        /// 通用测试上报
        /// </summary>
        private void ReportDataPointInfo(ObservableCollection<DPCmdInfo> dpInfo)
        {
            // Silently drops the report when the port is closed, so nothing is queued for later.
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // Passes a list copy of the collection along with the business layer's report command,
            // which the base helper uses to send each data point.
            ReportDpInfo(dpInfo.ToList(), dataBLL.ReportCmd);
        }
        #endregion 

        #region 发送原生hex命令
        /// <summary>
        /// 发送原生命令
        /// </summary>
        private void SendHexCmd(List<byte[]> list)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }
            // Uses the business layer's raw SendData as the transmit function for each byte array.
            SendHexCmdInfo(list, dataBLL.SendData);
        }
        #endregion

        #region 发送异常dp
        /// <summary>
        /// 发送DP异常命令
        /// </summary>
        private void SendDpExceptionCmd(List<string> list)
        {
            if (!dataBLL.PortSever.ConnectEntity.IsOpen)
            {
                return;
            }

            // Calls the base-class overload explicitly, because this private method has the same
            // name and a different signature.
            base.SendDpExceptionCmd(list, dataBLL.SendData);
        }
        #endregion

        #region 驱动按钮

        #region 配置模组
        /// <summary>
        /// 配置模组
        /// </summary>
        private RelayCommand _configModularCommand;
        public RelayCommand ConfigModularCommand
        {
            get
            {
                // When no command has been assigned, each read builds a new RelayCommand around
                // the business-layer method, because the getter doesn't store the result in the
                // backing field.
                return _configModularCommand ?? new RelayCommand(dataBLL.ConfigModule);
            }
            set
            {
                _configModularCommand = value;
            }
        }
        #endregion

        #region 复位
        /// <summary>
        /// 复位
        /// </summary>
        private RelayCommand _resetCommand;
        public RelayCommand ResetCommand
        {
            get
            {
                // The same lazy pattern: returns a new command for ResetModule unless the setter
                // has assigned one.
                return _resetCommand ?? new RelayCommand(dataBLL.ResetModule);
            }
            set
            {
                _resetCommand = value;
            }
        }
        #endregion

        #region 时间同步
        /// <summary>
        /// 时间同步
        /// </summary>
        private RelayCommand _timeSynchronizationCommand;
        public RelayCommand TimeSynchronizationCommand
        {
            get
            {
                // Wraps TimeSync in a new command on each read while the field is null.
                return _timeSynchronizationCommand ?? new RelayCommand(dataBLL.TimeSync);
            }
            set
            {
                _timeSynchronizationCommand = value;
            }
        }
        #endregion

        #region 功能测试
        /// <summary>
        /// 功能测试
        /// </summary>
        private RelayCommand _functionTestCommand;
        public RelayCommand FunctionTestCommand
        {
            get
            {
                // Wraps FunctionTest in a new command on each read while the field is null.
                return _functionTestCommand ?? new RelayCommand(dataBLL.FunctionTest);
            }
            set
            {
                _functionTestCommand = value;
            }
        }
        #endregion 

        #region 场景唤醒
        /// <summary>
        /// 场景唤醒
        /// </summary>
        private RelayCommand _sceneWakeupCommand;
        public RelayCommand SceneWakeupCommand
        {
            get
            {
                // Wraps SceneWakeup in a new command on each read while the field is null.
                return _sceneWakeupCommand ?? new RelayCommand(dataBLL.SceneWakeup);
            }
            set
            {
                _sceneWakeupCommand = value;
            }
        }
        #endregion


        #endregion



    }
}
