/*
 * Holds the main window's bindable state: the linkage address, current protocol, waiting-indicator
 * flag, left message-area background color and title text. Each setter stores the value and raises
 * PropertyChanged through ObservableObject so bound views refresh. Setters raise the event even
 * when the value is unchanged, and none of them validates its input.
 */
using GalaSoft.MvvmLight;

namespace SyteMex.Model
{
    /// <summary>
    /// 联动模型
    /// </summary>
    public class MainWindowModel : ObservableObject
    {
        /// <summary>
        /// 联动地址
        /// </summary>
        private string _iotUrl;

        /// <summary>
        /// Starts false, so no waiting indicator shows until a caller turns it on.
        /// </summary>
        private bool _isShowWaiting = false;

        /// <summary>
        /// 当前协议方式
        /// </summary>
        private string _currentProtocol;

        /// <summary>
        /// Color string in hash-hex form; MainViewModel replaces it once a tool page has been
        /// created.
        /// </summary>
        private string _leftMsgBackColor = "#2D2E33";

        /// <summary>
        /// 标题版本
        /// </summary>
        private string _TitleVersion;

        /// <summary>
        /// 联动地址
        /// </summary>
        public string IotUrl
        {
            get => _iotUrl;
            set
            {
                _iotUrl = value;
                RaisePropertyChanged(() => IotUrl);
            }
        }

        /// <summary>
        /// 当前协议
        /// </summary>
        public string CurrentProtocol
        {
            get => _currentProtocol;
            set
            {
                _currentProtocol = value;
                RaisePropertyChanged(() => CurrentProtocol);
            }
        }

        public bool IsShowWaiting
        {
            get => _isShowWaiting;
            set
            {
                _isShowWaiting = value;
                RaisePropertyChanged(() => IsShowWaiting);
            }
        }

        public string LeftMsgBackColor
        {
            get => _leftMsgBackColor;
            set
            {
                _leftMsgBackColor = value;
                RaisePropertyChanged(() => LeftMsgBackColor);
            }
        }

        /// <summary>
        /// 标题版本
        /// </summary>
        public string TitleVersion
        {
            get => _TitleVersion;
            set
            {
                _TitleVersion = value;
                RaisePropertyChanged(() => TitleVersion);
            }
        }
    }
}
