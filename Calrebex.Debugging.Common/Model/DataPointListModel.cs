/*
 * Models the list of data points that can be sent: a container holding an observable collection of
 * items, and an item carrying an index, command name, either a value list with a selection or free
 * text, percentage display, and a numeric range. Most item properties notify on set, but DpItem,
 * the range values and the command do not. An item's command sends the item itself on the
 * messenger so a listener elsewhere can read its range.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 数据点下发的列表
    /// </summary>
    public class DataPointListModel : ObservableObject
    {

        /// <summary>
        /// Not created at construction, so it is null until a collection is assigned.
        /// </summary>
        private ObservableCollection<DataPointListItem> _dpCmdList;
        /// <summary>
        /// 下发所用到的数据
        /// </summary>
        public ObservableCollection<DataPointListItem> DpCmdList
        {
            get { return _dpCmdList; }
            set { _dpCmdList = value; RaisePropertyChanged(() => DpCmdList); }
        }
    }

    /// <summary>
    /// 数据点的项
    /// </summary>
    public class DataPointListItem : ObservableObject
    {
        private string _dpIndex;
        /// <summary>
        /// 序号
        /// </summary>
        public string DpIndex
        {
            get { return _dpIndex; }
            set { _dpIndex = value; RaisePropertyChanged(() => DpIndex); }
        }

        /// <summary>
        /// Plain auto-property; changing it raises no notification.
        /// </summary>
        public DpDataItem DpItem { get; set; }

        private string _dpCmdName;
        /// <summary>
        /// 命令字的名称
        /// </summary>
        public string DpCmdName
        {
            get { return _dpCmdName; }
            set { _dpCmdName = value; RaisePropertyChanged(() => DpCmdName); }
        }


        private ObservableCollection<ComboBoxInfoModel<int>> _dpValueList;
        /// <summary>
        /// 命令字的值
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> DpValueList
        {
            get { return _dpValueList; }
            set { _dpValueList = value; RaisePropertyChanged(() => DpValueList); }
        }

        /// <summary>
        /// Selection is kept apart from DpValueList; replacing the list leaves the previous
        /// selection in place.
        /// </summary>
        private ComboBoxInfoModel<int> _dpValue;
        public ComboBoxInfoModel<int> DpValue
        {
            get { return _dpValue; }
            set { _dpValue = value; RaisePropertyChanged(() => DpValue); }
        }

        private string _dpText;
        public string DpText
        {
            get { return _dpText; }
            set { _dpText = value; RaisePropertyChanged(() => DpText); }
        }

        /// <summary>
        /// IsComboBox and IsTextBox are separate flags, both false at first; nothing here stops
        /// both being true at once.
        /// </summary>
        private bool _isComboBox = false;
        public bool IsComboBox
        {
            get { return _isComboBox; }
            set { _isComboBox = value; RaisePropertyChanged(() => IsComboBox); }
        }

        private bool _isTextBox = false;
        public bool IsTextBox
        {
            get { return _isTextBox; }
            set { _isTextBox = value; RaisePropertyChanged(() => IsTextBox); }
        }

        private string _showPercentage;
        /// <summary>
        /// 显示的百分比
        /// </summary>
        public string ShowPercentage
        {
            get { return _showPercentage; }
            set { _showPercentage = value; RaisePropertyChanged(() => ShowPercentage); }
        }

        private bool _isShowPercentage = false;
        /// <summary>
        /// 是否显示百分比
        /// </summary>
        public bool IsShowPercentage
        {
            get { return _isShowPercentage; }
            set { _isShowPercentage = value; RaisePropertyChanged(() => IsShowPercentage); }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _showPercCommand;
        /// <summary>
        /// 按钮的指令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand ShowPercCommand
        {
            get
            {
                // While no command is stored, each read builds a fresh RelayCommand bound to
                // ShowRangValue without keeping it; once a command is assigned through the setter,
                // that one is returned.
                if (_showPercCommand == null)
                {
                    return new GalaSoft.MvvmLight.Command.RelayCommand(ShowRangValue);
                }
                else
                {
                    return _showPercCommand;
                }
            }
            set
            {
                _showPercCommand = value;
            }
        }

        private void ShowRangValue()
        {
            // Sends this item under the string token SendDataPointListRang, so a listener
            // registered for DataPointListItem with that token receives it together with its range
            // values.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(this, "SendDataPointListRang");
        }

        /// <summary>
        /// Range values are plain auto-properties with no notification; they reach the listener
        /// inside the item sent by ShowRangValue.
        /// </summary>
        public int MaxValue { get; set; }

        public int MinValue { get; set; }

        public int StepValue { get; set; }

        public string UnitValue { get; set; }
    }
}
