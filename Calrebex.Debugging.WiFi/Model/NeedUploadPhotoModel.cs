/*
 * Describes one photo upload row: checkbox and index, a photo id, a with-time flag chosen from an
 * option list, the photo time, a packet size starting at 256 and the image file path. The file
 * command takes the target row as its parameter rather than always using itself, then stores the
 * browsed path on that row. Setters store and notify without comparing values.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Help;


namespace Calrebex.Debugging.WiFi.Model
{
    public class NeedUploadPhotoModel : ObservableObject
    {

        private int _index;

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                this.RaisePropertyChanged(() => this.Index);
            }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        private string _photoID;

        /// <summary>
        /// Held as text, so the id is not parsed or checked for length here.
        /// </summary>
        public string PhotoID
        {
            get { return _photoID; }
            set
            {
                _photoID = value;
                this.RaisePropertyChanged(() => this.PhotoID);
            }
        }

        ObservableCollection<ComboBoxInfoModel<BoolType>> _withTimeList;
        /// <summary>
        /// 是否携带拍照时间
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<BoolType>> WithTimeList
        {
            get { return _withTimeList; }
            set
            {
                _withTimeList = value;
                this.RaisePropertyChanged(() => this.WithTimeList);
            }
        }

        private ComboBoxInfoModel<BoolType> _withTime;
        /// <summary>
        /// 是否携带拍照时间
        /// </summary>
        public ComboBoxInfoModel<BoolType> WithTime
        {
            get { return _withTime; }
            set
            {
                _withTime = value;
                this.RaisePropertyChanged(() => this.WithTime);
            }
        }

        /// <summary>
        /// Initialised to the local clock when the row object is created and not refreshed later,
        /// so a row built well before sending keeps that earlier time.
        /// </summary>
        private DateTime _photoTime = DateTime.Now;
        /// <summary>
        /// 拍照时间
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
        /// Packet size starting at 256; any int is stored and no bounds are applied.
        /// </summary>
        private int _packSize = 256;
        /// <summary>
        /// 包大小
        /// </summary>
        public int PackSize
        {
            get { return _packSize; }
            set
            {
                _packSize = value;
                this.RaisePropertyChanged(() => this.PackSize);
            }
        }

        private string _photoFile;
        /// <summary>
        /// 图片文件
        /// </summary>
        public string PhotoFile
        {
            get { return _photoFile; }
            set
            {
                _photoFile = value;
                this.RaisePropertyChanged(() => this.PhotoFile);
            }
        }

        RelayCommand<object> _photoFileCommand;

        /// <summary>
        /// Returns the command given through the setter, or, if none was given, one that passes its
        /// command parameter to ImportPhotoFile.
        /// </summary>
        public RelayCommand<object> PhotoFileCommand
        {
            get
            {
                if (_photoFileCommand == null)
                {
                    return new RelayCommand<object>((obj) => this.ImportPhotoFile(obj));
                }

                return _photoFileCommand;
            }
            set
            {
                _photoFileCommand = value;
            }
        }

        private void ImportPhotoFile(object obj)
        {
            // The dialog runs before the parameter is examined, and a null or empty result leaves
            // every row unchanged.
            string filePath = FileHelp.BrowseFilePath();
            if (string.IsNullOrEmpty(filePath))
                return;
            // The command parameter chooses the row, so a binding that passes a different row
            // updates that row instead of this one.
            NeedUploadPhotoModel item = obj as NeedUploadPhotoModel;
            item.PhotoFile = filePath;
        }

    }
}
