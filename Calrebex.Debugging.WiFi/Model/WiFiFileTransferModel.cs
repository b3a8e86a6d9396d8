/*
 * Holds one row of a file-transfer list: index, checked flag, file ID, size, path, name, chosen
 * file type and custom text. FileCommand runs ImportFile, which asks FileHelp.BrowseFilePath for a
 * path and writes the path, the base name and the byte size into the model passed as the command
 * parameter. FileType starts as a new empty ComboBoxInfoModel rather than null, while the other
 * references start null.
 */
using Calrebex.Debugging.Common.Model;
using Microsoft.Win32;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Help;
using System.IO;
using System.Linq;
using Calrebex.Debugging.Common.Enum.WiFi;

namespace Calrebex.Debugging.WiFi.Model
{
    public class WiFiFileTransferModel : GalaSoft.MvvmLight.ObservableObject
    {
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                this.RaisePropertyChanged(() => this.Index);
            }
        }
        private int _index;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }
        private bool _isChecked;

        public int FileID
        {
            get
            {
                return _fileID;
            }
            set
            {
                _fileID = value;
                this.RaisePropertyChanged(() => this.FileID);
            }
        }
        private int _fileID;

        /// <summary>
        /// Filled by ImportFile from FileInfo.Length cast to int, so a file larger than
        /// int.MaxValue (2,147,483,647 bytes) does not fit this value.
        /// </summary>
        public int FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                _fileSize = value;
                this.RaisePropertyChanged(() => this.FileSize);
            }
        }
        private int _fileSize;

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                this.RaisePropertyChanged(() => this.FilePath);
            }
        }
        private string _filePath;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                this.RaisePropertyChanged(() => this.FileName);
            }
        }
        private string _fileName;

        public ObservableCollection<ComboBoxInfoModel<FileTypes>> FileTypeList
        {
            get
            {
                return _fileTypeList;
            }

            set
            {
                _fileTypeList = value;
                this.RaisePropertyChanged(() => this.FileTypeList);
            }
        }
        private ObservableCollection<ComboBoxInfoModel<FileTypes>> _fileTypeList;

        public ComboBoxInfoModel<FileTypes> FileType
        {
            get
            {
                return fileType;
            }

            set
            {
                fileType = value;
                this.RaisePropertyChanged(() => this.FileType);
            }
        }
        /// <summary>
        /// Created up front so FileType is never null before the first selection.
        /// </summary>
        ComboBoxInfoModel<FileTypes> fileType = new ComboBoxInfoModel<FileTypes>();

        public string FileCustom
        {
            get
            {
                return _fileCustom;
            }

            set
            {
                _fileCustom = value;
                this.RaisePropertyChanged(() => this.FileCustom);
            }
        }
        private string _fileCustom;


        /// <summary>
        /// When no command has been assigned, each read returns a new RelayCommand wrapping
        /// ImportFile that is not stored, so a binding gets a different instance on every read.
        /// </summary>
        public RelayCommand<object> FileCommand
        {
            get
            {
                if (_photoFileCommand == null)
                {
                    return new RelayCommand<object>(ImportFile, false);
                }
                else return _photoFileCommand;
            }
            set
            {
                _photoFileCommand = value;
            }
        }
        private RelayCommand<object> _photoFileCommand;

        /// <summary>
        /// 导入文件
        /// </summary>
        /// <param name="obj"></param>
        private void ImportFile(object obj)
        {
            string filepath = FileHelp.BrowseFilePath();
            // A null or empty path leaves the model unchanged.
            if (!string.IsNullOrEmpty(filepath))
            {
                // Splits on backslashes only, so the last segment is the file name with its
                // extension.
                string[] names = filepath.Split('\\');
                // The parameter must be a WiFiFileTransferModel; with anything else `as` gives
                // null and the next assignment throws NullReferenceException.
                var model = obj as WiFiFileTransferModel;
                model.FilePath = filepath;
                // Cuts the name at the first dot, not the last: "C:\data\fw.v2.bin" gives
                // "fw.v2.bin", IndexOf('.') returns 2, and FileName becomes "fw"; a name with no
                // dot is kept whole.
                int dotIndex = names.Last().IndexOf('.');
                model.FileName = dotIndex < 0 ? names.Last() : names.Last().Substring(0, dotIndex);
                // The length is read from disk at this point, in bytes.
                FileInfo info = new FileInfo(filepath);
                model.FileSize = (int)info.Length;
            }
        }
    }
}
