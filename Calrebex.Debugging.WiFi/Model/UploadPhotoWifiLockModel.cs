/*
 * Holds the settings for a photo-capture upload command sent to a WiFi lock: a sub-command, a
 * capture type, a time type and a picture count, each as a selected item next to its option list,
 * plus a photo time, an interval and a timed-capture switch. Each setter stores the value and
 * raises PropertyChanged for binding. Only PhotoTime and InternalTime get initial values; every
 * list, every selection and the switch start null.
 */
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    public class UploadPhotoWifiLockModel : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// 子命令
        /// </summary>
        public ComboBoxInfoModel<SubCommand> SubCommand
        {
            get { return _subCommand; }
            set
            {
                _subCommand = value;
                this.RaisePropertyChanged(() => this.SubCommand);
            }
        }
        private ComboBoxInfoModel<SubCommand> _subCommand;

        /// <summary>
        /// Option list for SubCommand; the selection is not checked against it, and replacing the
        /// list does not reset the selection.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<SubCommand>> SubCommandList
        {
            get { return _subCommandList; }
            set
            {
                _subCommandList = value;
                this.RaisePropertyChanged(() => this.SubCommandList);
            }
        }
        private ObservableCollection<ComboBoxInfoModel<SubCommand>> _subCommandList;

        /// <summary>
        /// 解锁方式
        /// </summary>
        public ComboBoxInfoModel<CaptureType> CaptureType
        {
            get { return _CaptureType; }
            set
            {
                _CaptureType = value;
                this.RaisePropertyChanged(() => this.CaptureType);
            }
        }
        private ComboBoxInfoModel<CaptureType> _CaptureType;

        /// <summary>
        /// Holds the choices for CaptureType, filled by whoever creates the model.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<CaptureType>> CaptureTypeList
        {
            get { return _CaptureTypeList; }
            set
            {
                _CaptureTypeList = value;
                this.RaisePropertyChanged(() => this.CaptureTypeList);
            }
        }
        private ObservableCollection<ComboBoxInfoModel<CaptureType>> _CaptureTypeList;

        /// <summary>
        /// 输入时间
        /// </summary>
        public ComboBoxInfoModel<WiFiDoorLockDpTimeType> TimeType
        {
            get { return _TimeType; }
            set
            {
                _TimeType = value;
                this.RaisePropertyChanged(() => this.TimeType);
            }
        }
        private ComboBoxInfoModel<WiFiDoorLockDpTimeType> _TimeType;

        /// <summary>
        /// Holds the choices for TimeType; it is null until assigned, like the other lists here.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> TimeTypeList
        {
            get { return _TimeTypeList; }
            set
            {
                _TimeTypeList = value;
                this.RaisePropertyChanged(() => this.TimeTypeList);
            }
        }
        private ObservableCollection<ComboBoxInfoModel<WiFiDoorLockDpTimeType>> _TimeTypeList;


        /// <summary>
        /// 指定拍照时间
        /// </summary>
        public DateTime PhotoTime
        {
            get { return _photoTime; }
            set
            {
                _photoTime = value;
                this.RaisePropertyChanged(() => this.PhotoTime);
            }
        }
        /// <summary>
        /// Set from DateTime.Now when the instance is constructed, so the default is the local time
        /// of creation, not the time a command is sent.
        /// </summary>
        DateTime _photoTime = DateTime.Now;

        /// <summary>
        /// 指定拍照间隔/连拍间隔
        /// </summary>
        public int InternalTime
        {
            get { return _internalTime; }
            set
            {
                _internalTime = value;
                this.RaisePropertyChanged(() => this.InternalTime);
            }
        }
        /// <summary>
        /// Defaults to 20; the setter accepts zero or negative values without any check.
        /// </summary>
        int _internalTime=20;
        /// <summary>
        ///定时拍照开关
        /// </summary>
        public string IsOpenTimed
        {
            get { return _isOpenTimed; }
            set
            {
                _isOpenTimed = value;
                this.RaisePropertyChanged(() => this.IsOpenTimed);
            }
        }
        /// <summary>
        /// The timed-capture switch is a string, not a bool, so its accepted values are whatever
        /// the binding or caller puts in; it is null until set.
        /// </summary>
        private string _isOpenTimed;


        /// <summary>
        /// 拍照张数
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<int>> PictureAmountList
        {
            get { return _pictureAmountList; }
            set
            {
                _pictureAmountList = value;
                this.RaisePropertyChanged(() => this.PictureAmountList);
            }
        }
        private ObservableCollection<ComboBoxInfoModel<int>> _pictureAmountList;
        /// <summary>
        /// The selected picture count stays null until chosen from PictureAmountList.
        /// </summary>
        public ComboBoxInfoModel<int> PictureAmount
        {
            get { return pictureAmount; }
            set
            {
                pictureAmount = value;
                this.RaisePropertyChanged(() => this.PictureAmount);
            }
        }
        private ComboBoxInfoModel<int> pictureAmount;
    }
}
