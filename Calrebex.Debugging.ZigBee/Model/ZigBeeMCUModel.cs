/*
 * Holds the values shown for MCU OTA testing: a report mode chosen from a list, a channel value, a
 * session key ID, a total packet count, an OTA offset, and the upgrade version and firmware size
 * as text. Each setter stores its value and raises a change notification so bound controls update.
 * No setter checks range or equality, so any int or string, including null, is accepted and
 * announced.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Enum.ZigBee;
using Calrebex.Debugging.Common.Helper;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    public class ZigBeeMCUModel : BaseModel
    {
        #region OTA测试结果

        /// <summary>
        /// Holds the report-mode choices, and ReportType holds the entry picked from them, though
        /// nothing here checks that the pick is a member of this list.
        /// </summary>
        private ObservableCollection<ComboBoxInfoModel<Common.Enum.ReportMode>> _reportTypeList;
        public ObservableCollection<ComboBoxInfoModel<Common.Enum.ReportMode>> ReportTypeList
        {
            get { return this._reportTypeList; }
            set
            {
                _reportTypeList = value;
                this.RaisePropertyChanged(() => this.ReportTypeList);
            }
        }

        private ComboBoxInfoModel<Common.Enum.ReportMode> _reportType;
        public ComboBoxInfoModel<Common.Enum.ReportMode> ReportType
        {
            get { return this._reportType; }
            set
            {
                _reportType = value;
                this.RaisePropertyChanged(() => this.ReportType);
            }
        }

        /// <summary>
        /// Starts at 11, so a view bound before any assignment shows 11 rather than 0.
        /// </summary>
        private int _channelValue = 11;
        public int ChannelValue
        {
            get => this._channelValue;
            set
            {
                this._channelValue = value;
                this.RaisePropertyChanged(() => this.ChannelValue);
            }
        }

        /// <summary>
        /// Starts at 1, unlike TotalKeys and OTAOffset, which start at 0.
        /// </summary>
        private int _keyID = 1;
        /// <summary>
        ///  会话密钥ID
        /// </summary>
        public int KeyID
        {
            get { return this._keyID; }
            set
            {
                this._keyID = value;
                this.RaisePropertyChanged(() => this.KeyID);
            }
        }

        private int _totalKeys;
        /// <summary>
        /// 总包数
        /// </summary>
        public int TotalKeys
        {
            get { return this._totalKeys; }
            set
            {
                this._totalKeys = value;
                this.RaisePropertyChanged(() => this.TotalKeys);
            }
        }

        private int _otaOffset;
        /// <summary>
        /// OTA偏移值
        /// </summary>
        public int OTAOffset
        {
            get { return this._otaOffset; }
            set
            {
                this._otaOffset = value;
                this.RaisePropertyChanged(() => this.OTAOffset);
            }
        }

        private string _otaUpgradedVersion;
        /// <summary>
        /// OTA升级版本
        /// </summary>
        public string OTAUpgradedVersion
        {
            get { return this._otaUpgradedVersion; }
            set
            {
                this._otaUpgradedVersion = value;
                this.RaisePropertyChanged(() => this.OTAUpgradedVersion);
            }
        }

        /// <summary>
        /// Kept as a string, so the size is shown as given, with no numeric parsing or unit
        /// conversion here.
        /// </summary>
        private string _otaFirmwareSize;
        /// <summary>
        /// OTA升级文件大小
        /// </summary>
        public string OTAFirmwareSize
        {
            get { return this._otaFirmwareSize; }
            set
            {
                this._otaFirmwareSize = value;
                this.RaisePropertyChanged(() => this.OTAFirmwareSize);
            }
        }
        #endregion
    }
}
