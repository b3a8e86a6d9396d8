/*
 * Describes one row in a list of map files: a checkbox and index, a numeric map id, a processing
 * mode chosen from an option list, a per-transfer length that starts at 256, and a file path. The
 * browse command fills FilePath from a file dialog helper and leaves the path alone when the
 * helper returns nothing. Every setter raises a change notification without comparing values.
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
    public class MultiMapModel : ObservableObject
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

        private int _mapId;

        /// <summary>
        /// Plain integer id with no range check; zero is both the default and an accepted value.
        /// </summary>
        public int MapId
        {
            get { return _mapId; }
            set
            {
                _mapId = value;
                this.RaisePropertyChanged(() => this.MapId);
            }
        }

        ObservableCollection<ComboBoxInfoModel<ProcessingMode>> _processingModeList;
        /// <summary>
        /// 升级方式列表
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<ProcessingMode>> ProcessingModeList
        {
            get { return _processingModeList; }
            set
            {
                _processingModeList = value;
                this.RaisePropertyChanged(() => this.ProcessingModeList);
            }
        }

        private ComboBoxInfoModel<ProcessingMode> _processingMode;
        /// <summary>
        /// 升级方式
        /// </summary>
        public ComboBoxInfoModel<ProcessingMode> ProcessingMode
        {
            get { return _processingMode; }
            set
            {
                _processingMode = value;
                this.RaisePropertyChanged(() => this.ProcessingMode);
            }
        }



        /// <summary>
        /// Per-transfer size starting at 256; the setter stores any value, including zero or
        /// negatives, without checking.
        /// </summary>
        private int _everyLen = 256;
        /// <summary>
        /// 每次传输数据长度
        /// </summary>
        public int EveryLen
        {
            get { return _everyLen; }
            set
            {
                _everyLen = value;
                this.RaisePropertyChanged(() => this.EveryLen);
            }
        }

        private string _filePath;

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                this.RaisePropertyChanged(() => this.FilePath);
            }
        }

        private RelayCommand _mapFileCommand;

        /// <summary>
        /// Returns the command given through the setter, or, if none was given, one that calls
        /// ImportMapFile.
        /// </summary>
        public RelayCommand MapFileCommand
        {
            get
            {
                if (_mapFileCommand == null)
                {
                    return new RelayCommand(() => this.ImportMapFile());
                }

                return _mapFileCommand;
            }
            set
            {
                _mapFileCommand = value;
            }
        }
        /// <summary>
        /// Updates only this row's own FilePath, unlike the photo row command, which updates
        /// whichever row it is passed.
        /// </summary>
        private void ImportMapFile()
        {
            string filePath = FileHelp.BrowseFilePath();
            // A null or empty result keeps the previous FilePath rather than clearing it.
            if (string.IsNullOrEmpty(filePath))
                return;
            this.FilePath = filePath;
        }
    }
}
