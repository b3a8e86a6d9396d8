/*
 * Holds the bindable state of the ZigBee door lock MCU page, on top of ZigBeeMCUModel. This covers
 * OTA support and PID, the temporary and remote password lists, the temporary password being
 * entered, and the offline dynamic password with its time. DynamicPasswordMessageId is rebuilt on
 * each read from the runtime type name: it replaces "Model" with "DynamicPwd" and prefixes
 * "ZigBee". This class gives "ZigBeeDoorLockMCUDynamicPwd", and the ApartmentMCUModel subclass
 * gives "ZigBeeApartmentMCUDynamicPwd". Setters raise PropertyChanged on every assignment.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    /// <summary>
    /// ZigBee门锁MCU模型
    /// </summary>
    public class DoorLockMCUModel : ZigBeeMCUModel
    {
        /// <summary>
        /// 动态密码控件发送开锁消息的消息ID（即该控件的名称）
        /// </summary>
        public string DynamicPasswordMessageId => "ZigBee" + GetType().Name.Replace("Model", "DynamicPwd");

        /// <summary>
        /// Yes/no options for OTA support; null until assigned, and SupportOta is not checked
        /// against this list.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<BoolType>> _supportOtaList;
        /// <summary>
        /// 是否支持OTA
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<BoolType>> SupportOtaList
        {
            get { return _supportOtaList; }
            set { _supportOtaList = value; RaisePropertyChanged(() => SupportOtaList); }
        }

        private ComboBoxInfoModel<BoolType> _supportOta;
        public ComboBoxInfoModel<BoolType> SupportOta
        {
            get { return _supportOta; }
            set { _supportOta = value; RaisePropertyChanged(() => SupportOta); }
        }

        /// <summary>
        /// Stored as entered text; this class enforces no format or length.
        /// </summary>
        private string _otaPid;
        /// <summary>
        /// OTA升级PID
        /// </summary>
        public string OTAPid
        {
            get { return _otaPid; }
            set { _otaPid = value; RaisePropertyChanged(() => OTAPid); }
        }

        /// <summary>
        /// Starts empty, so entries can be added at once. A replacement collection raises a change,
        /// so bound views follow it.
        /// </summary>
        private ObservableCollection<TemporaryPasswordModel> _temporaryPasswordList = new ObservableCollection<TemporaryPasswordModel>();
        /// <summary>
        /// 临时密码列表
        /// </summary>
        public ObservableCollection<TemporaryPasswordModel> TemporaryPasswordList
        {
            get { return _temporaryPasswordList; }
            set { _temporaryPasswordList = value; RaisePropertyChanged(() => TemporaryPasswordList); }
        }

        private string _temporaryPassword;
        /// <summary>
        /// 临时密码开锁所输入的密码
        /// </summary>
        public string TemporaryPassword
        {
            get { return _temporaryPassword; }
            set { _temporaryPassword = value; RaisePropertyChanged(() => TemporaryPassword); }
        }

        /// <summary>
        /// Same pattern as the temporary list: empty at construction and replaceable through the
        /// setter.
        /// </summary>
        private ObservableCollection<RemotePasswordModel> _remotePasswordList = new ObservableCollection<RemotePasswordModel>();
        /// <summary>
        /// 远程开门密码列表
        /// </summary>
        public ObservableCollection<RemotePasswordModel> RemotePasswordList
        {
            get { return _remotePasswordList; }
            set { _remotePasswordList = value; RaisePropertyChanged(() => RemotePasswordList); }
        }

        private string _offLineDynamicPwd;
        /// <summary>
        /// 离线一次性动态密码
        /// </summary>
        public string OffLineDynamicPwd
        {
            get { return _offLineDynamicPwd; }
            set { _offLineDynamicPwd = value; RaisePropertyChanged(() => OffLineDynamicPwd); }
        }

        /// <summary>
        /// Defaults to the moment the model is constructed, not to when the password is entered.
        /// </summary>
        private DateTime _offLineDynamicPwdTime = DateTime.Now;
        /// <summary>
        /// 离线动态密码时间
        /// </summary>
        public DateTime OffLineDynamicPwdTime
        {
            get { return _offLineDynamicPwdTime; }
            set { _offLineDynamicPwdTime = value; RaisePropertyChanged(() => OffLineDynamicPwdTime); }
        }
    }
}
