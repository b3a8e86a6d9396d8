/*
 * Holds the bindable state of the ZigBee door lock module page. This covers the network state to
 * notify and a test signal value. It also holds the dynamic and offline dynamic password inputs,
 * with the offline check result and its encrypted data, and a remote unlock password. Finally, it
 * holds a temporary password request with three request numbers, a validity window and a one-time
 * flag. Every setter stores its value and raises PropertyChanged, even when the value is
 * unchanged. Option lists start null, and the apartment module model builds on this class.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum.ZigBee;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    /// <summary>
    /// ZigBee门锁模组模型
    /// </summary>
    public class DoorLockModuleModel : BaseModel
    {
        #region 网络状态
        /// <summary>
        /// Network state options; null until assigned, so a control bound to it lists nothing
        /// before then.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<ModuleNetStatus>> _stateNoticeList;
        public ObservableCollection<ComboBoxInfoModel<ModuleNetStatus>> StateNoticeList
        {
            get { return _stateNoticeList; }
            set { _stateNoticeList = value; RaisePropertyChanged(() => StateNoticeList); }
        }

        /// <summary>
        /// Not checked against StateNoticeList, so it may be null or hold an item that is not in
        /// the list.
        /// </summary>
        private ComboBoxInfoModel<ModuleNetStatus> _stateNotice;
        /// <summary>
        /// 通知MCU的模组网络状态
        /// </summary>
        public ComboBoxInfoModel<ModuleNetStatus> StateNotice
        {
            get { return _stateNotice; }
            set { _stateNotice = value; RaisePropertyChanged(() => StateNotice); }
        }
        #endregion

        /// <summary>
        /// A plain int that starts at 0; no range is applied, so a value such as -60 is stored as
        /// given.
        /// </summary>
        private int _rssiValue;
        /// <summary>
        /// 功能测试信号值
        /// </summary>
        public int RssiValue
        {
            get { return _rssiValue; }
            set { _rssiValue = value; RaisePropertyChanged(() => RssiValue); }
        }

        #region 动态密码
        /// <summary>
        /// The password and its time are both strings, so the time is neither parsed nor validated
        /// in this class.
        /// </summary>
        private string _dynamicPassword;
        public string DynamicPassword
        {
            get { return _dynamicPassword; }
            set { _dynamicPassword = value; RaisePropertyChanged(() => DynamicPassword); }
        }

        private string _dynamicPasswordTime;
        public string DynamicPasswordTime
        {
            get { return _dynamicPasswordTime; }
            set { _dynamicPasswordTime = value; RaisePropertyChanged(() => DynamicPasswordTime); }
        }
        #endregion

        #region 离线动态密码
        /// <summary>
        /// Options for the offline check result; null until assigned.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<OffLinePwdResultType>> _offLineDynamicPwdResultList;
        public ObservableCollection<ComboBoxInfoModel<OffLinePwdResultType>> OffLineDynamicPwdResultList
        {
            get { return _offLineDynamicPwdResultList; }
            set { _offLineDynamicPwdResultList = value; RaisePropertyChanged(() => OffLineDynamicPwdResultList); }
        }

        private ComboBoxInfoModel<OffLinePwdResultType> _offLineDynamicPwdResult;
        /// <summary>
        /// 离线密码校验结果
        /// </summary>
        public ComboBoxInfoModel<OffLinePwdResultType> OffLineDynamicPwdResult
        {
            get { return _offLineDynamicPwdResult; }
            set { _offLineDynamicPwdResult = value; RaisePropertyChanged(() => OffLineDynamicPwdResult); }
        }

        /// <summary>
        /// Kept as text exactly as entered; this class does no encoding or length check.
        /// </summary>
        private string _encryptData;
        /// <summary>
        /// 离线密码应答的加密数据
        /// </summary>
        public string EncryptData
        {
            get { return _encryptData; }
            set { _encryptData = value; RaisePropertyChanged(() => EncryptData); }
        }
        #endregion

        /// <summary>
        /// Stored as entered, with no format rule.
        /// </summary>
        private string _remotePassword;
        /// <summary>
        /// 远程开锁密码
        /// </summary>
        public string RemotePassword
        {
            get { return _remotePassword; }
            set { _remotePassword = value; RaisePropertyChanged(() => RemotePassword); }
        }

        #region 临时密码
        /// <summary>
        /// The three request numbers are independent strings; nothing here requires them to be set
        /// together or to differ.
        /// </summary>
        private string _temporaryCalrebexNo;
        /// <summary>
        /// Tuya临时密码管理请求号
        /// </summary>
        public string TemporaryCalrebexNo
        {
            get { return _temporaryCalrebexNo; }
            set { _temporaryCalrebexNo = value; RaisePropertyChanged(() => TemporaryCalrebexNo); }
        }

        private string _temporaryServerNo;
        /// <summary>
        /// 服务器临时密码管理请求号
        /// </summary>
        public string TemporaryServerNo
        {
            get { return _temporaryServerNo; }
            set { _temporaryServerNo = value; RaisePropertyChanged(() => TemporaryServerNo); }
        }

        private string _doorLockManufacturerNo;
        /// <summary>
        /// 门锁厂家临时密码管理请求号
        /// </summary>
        public string DoorLockManufacturerNo
        {
            get { return _doorLockManufacturerNo; }
            set { _doorLockManufacturerNo = value; RaisePropertyChanged(() => DoorLockManufacturerNo); }
        }

        private string _temporaryPassword;
        public string TemporaryPassword
        {
            get { return _temporaryPassword; }
            set { _temporaryPassword = value; RaisePropertyChanged(() => TemporaryPassword); }
        }

        /// <summary>
        /// The start defaults to the moment of construction.
        /// </summary>
        private DateTime _temporaryStartTime = DateTime.Now;
        public DateTime TemporaryStartTime
        {
            get { return _temporaryStartTime; }
            set { _temporaryStartTime = value; RaisePropertyChanged(() => TemporaryStartTime); }
        }

        /// <summary>
        /// The end defaults to one day after construction: built at 08:00, it proposes 08:00 the
        /// next day. Nothing here keeps the end after the start.
        /// </summary>
        private DateTime _temporaryEndTime = DateTime.Now.AddDays(1);
        public DateTime TemporaryEndTime
        {
            get { return _temporaryEndTime; }
            set { _temporaryEndTime = value; RaisePropertyChanged(() => TemporaryEndTime); }
        }

        /// <summary>
        /// Yes/no options for the one-time flag, typed by bool; null until assigned.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<bool>> _isDisposableList;
        public ObservableCollection<ComboBoxInfoModel<bool>> IsDisposableList
        {
            get { return _isDisposableList; }
            set { _isDisposableList = value; RaisePropertyChanged(() => IsDisposableList); }
        }

        /// <summary>
        /// Null until a selection is made or code assigns it; a null here is distinct from the
        /// false option.
        /// </summary>
        private ComboBoxInfoModel<bool> _isDisposable;
        /// <summary>
        /// 是否一次性
        /// </summary>
        public ComboBoxInfoModel<bool> IsDisposable
        {
            get { return _isDisposable; }
            set { _isDisposable = value; RaisePropertyChanged(() => IsDisposable); }
        }
        #endregion
    }
}
