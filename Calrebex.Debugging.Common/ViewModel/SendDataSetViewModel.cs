/*
 * Backs the send-settings window. The constructor loads SendDataSetModel from the settings file
 * when it exists and otherwise starts from defaults. Save normalises the values, writes them back
 * as XML and informs the rest of the program through the messenger. Cancel only asks for the
 * window to close.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.IO;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.ViewModel
{
    public class SendDataSetViewModel : ViewModelBase
    {
        private SendDataSetModel sendDataSet;

        private RelayCommand<Object> saveCommand;

        private RelayCommand cancelCommand;

        public SendDataSetModel SendDataSet
        {
            get { return sendDataSet; }
            set
            {
                sendDataSet = value;
                RaisePropertyChanged(() => SendDataSet);
            }
        }

        public SendDataSetViewModel()
        {
            SendDataSet = new SendDataSetModel();
            if (File.Exists(FileHelp.SettingPath()))
            {
                SendDataSet = Function.ReadConfig<SendDataSetModel>(FileHelp.SettingPath());
            }

        }

        /// <summary>
        /// 保存命令
        /// </summary>
        public RelayCommand<Object> SaveCommand
        {
            get { return saveCommand ?? (new RelayCommand<Object>(Save, false)); }
            set { saveCommand = value; }
        }
        /// <summary>
        /// 取消命令
        /// </summary>
        public RelayCommand CancelCommand
        {
            get { return cancelCommand ?? (new RelayCommand(Cancel, false)); }
            set { cancelCommand = value; }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save(Object toolType)
        {

            // The command parameter is a boxed ToolType, and the WiFi fields are derived from the
            // form values only for WiFi. Combination maps to "combine" and any other format to
            // "subsection". TimeFlag is true for every mode except Single. The timing texts parse
            // to integers with 100 as the fallback, so "250" gives 250 and "" gives 100.
            if (toolType != null && ((ToolType)toolType) == ToolType.WiFi)
            {
                SendDataSet.WiFiDataFormat = SendDataSet.Dataformat == DataFormat.Combination?"combine":"subsection";
                SendDataSet.TimeFlag = SendDataSet.DataSendmode == DataSendMode.Single ? false : true;
                int delayTimes, intervalTimes;
                SendDataSet.DelayTimes = int.TryParse(SendDataSet.TimingTime, out delayTimes) ? delayTimes : 100;
                SendDataSet.IntervalTimes = int.TryParse(SendDataSet.IntervalTime, out intervalTimes) ? intervalTimes : 100;
                SendDataSet.DataType = Convert.ToInt32(SendDataSet.DataCurrentType);
            }
            // For a specified duration, negative hours become 0. If neither part is then positive,
            // minutes become 10; non-positive minutes with positive hours become 0. Example: hours
            // -2 and minutes 0 become 0 h 10 min, while hours 1 and minutes -5 become 1 h 0 min.
            if (SendDataSet.Duration == DurationType.Specified)
            {
                if (SendDataSet.ContinueHours < 0)
                {
                    SendDataSet.ContinueHours = 0;
                }
                if (SendDataSet.ContinueMinutes <= 0 && SendDataSet.ContinueHours <= 0)
                {
                    SendDataSet.ContinueMinutes = 10;
                }
                else if (SendDataSet.ContinueMinutes <= 0 && SendDataSet.ContinueHours > 0)
                {
                    SendDataSet.ContinueMinutes = 0;
                }
            }

            // The settings file is written first. Then the changed model, a close request for the
            // window and the chosen test reply type are posted, in that order.
            string sendSetXML = Function.XmlSerialize<SendDataSetModel>(SendDataSet);
            FileHelp.SaveSettingFile(sendSetXML);
            Messenger.Default.Send<SendDataSetModel>(SendDataSet, GlobalMessageCmd.NotifySetInfoChgCmd);
            Messenger.Default.Send<string>("", GlobalMessageCmd.NotifySetWinCloseCmd);
            Messenger.Default.Send<TestReplyType>(SendDataSet.TestReplyGenre, GlobalMessageCmd.NotifyTestReplyTypeCmd);
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel()
        {
            Messenger.Default.Send<string>("", GlobalMessageCmd.NotifySetWinCloseCmd);
        }
    }
}
