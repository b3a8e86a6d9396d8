/*
 * Base row model for lists that bind to an index, a check state, an operation label, a password
 * and validity times. Each bindable property keeps a private backing field and raises
 * PropertyChanged through MvvmLight's ObservableObject on every set, even when the value is
 * unchanged.
 */
using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.Common.Helper
{
    /// <summary>
    /// 列表行模型基类（序号、选中、操作类型、密码、有效时间）
    /// </summary>
    public class BaseListModel : ObservableObject
    {
        private int _index;
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return _index; }
            // The lambda form of RaisePropertyChanged takes the property name from the expression,
            // so renaming the property keeps the notification in step.
            set { _index = value; RaisePropertyChanged(() => Index); }
        }

        private bool _isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; RaisePropertyChanged(() => IsChecked); }
        }

        /// <summary>
        /// 操作类型（协议值）
        /// </summary>
        public int OperationType;

        /// <summary>
        /// WPF binding works only with properties, so the plain OperationType field above gets no
        /// notification; this property carries its display text.
        /// </summary>
        private string _operationTypeShow;
        /// <summary>
        /// 操作类型显示
        /// </summary>
        public string OperationTypeShow
        {
            get { return _operationTypeShow; }
            set { _operationTypeShow = value; RaisePropertyChanged(() => OperationTypeShow); }
        }

        private string _password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged(() => Password); }
        }

        /// <summary>
        /// Start and end times are stored as plain strings, and nothing here parses them or checks
        /// their format.
        /// </summary>
        private string _startTime;
        /// <summary>
        /// 有效开始时间
        /// </summary>
        public string StartTime
        {
            get { return _startTime; }
            set { _startTime = value; RaisePropertyChanged(() => StartTime); }
        }

        private string _endTime;
        /// <summary>
        /// 有效结束时间
        /// </summary>
        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; RaisePropertyChanged(() => EndTime); }
        }
    }
}
