/*
 * Holds a list of saved hex commands and the selected one for binding. Each HexSendCmdInfo row
 * keeps its index, check flag, remark, hex text and checksum, and raises PropertyChanged on every
 * set. A row asks for its own removal by publishing through the MvvmLight Messenger rather than
 * touching the list. Whoever owns CmdInfoList has to register for the matching token and do the
 * removal.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Calrebex.Debugging.Common.Model
{
    public class HexSendModel : ObservableObject
    {
        private ObservableCollection<HexSendCmdInfo> cmdInfoList;

        private HexSendCmdInfo selectionItem;

        public ObservableCollection<HexSendCmdInfo> CmdInfoList
        {
            get
            {
                return cmdInfoList;
            }

            set
            {
                cmdInfoList = value;
                RaisePropertyChanged(() => CmdInfoList);
            }
        }

        public HexSendCmdInfo SeletionItem
        {
            get
            {
                return selectionItem;
            }

            set
            {
                selectionItem = value;
                RaisePropertyChanged(() => SeletionItem);
            }
        }
    }
    public class HexSendCmdInfo : ObservableObject
    {
        private int index;

        private bool isChecked;

        private string remark;

        private string hexCmdShow;

        private string checkSum;

        private RelayCommand<string> delCommand;

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing or reading the command, so serialized rows
        /// hold only their data properties.
        /// </summary>
        [XmlIgnore]
        public RelayCommand<string> DelCommand
        {
            get
            {
                // When no command was assigned, each read builds a new RelayCommand bound to
                // DelCmd, and that command is not stored in delCommand. The false argument is
                // keepTargetAlive, so the command refers to this row through a weak reference.
                if (delCommand == null)
                    return new RelayCommand<string>(new Action<string>(DelCmd), false);
                return delCommand;
            }
            set
            {
                delCommand = value;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
                RaisePropertyChanged(() => Index);
            }
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public string Remark
        {
            get
            {
                return remark;
            }

            set
            {
                remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }

        public string HexCmdShow
        {
            get
            {
                return hexCmdShow;
            }

            set
            {
                hexCmdShow = value;
                RaisePropertyChanged(() => HexCmdShow);
            }
        }

        public string CheckSum
        {
            get
            {
                return checkSum;
            }

            set
            {
                checkSum = value;
                RaisePropertyChanged(() => CheckSum);
            }
        }

        private RelayCommand _sendCmdCommand;

        private void DelCmd(string cmd)
        {
            // Publishes this row with a token made of the command parameter plus
            // GlobalMessageCmd.DpDelMsgEndPart. For a parameter "Hex" the token is "Hex" followed
            // by that suffix. Only recipients registered for HexSendCmdInfo under that exact token
            // receive it.
            Messenger.Default.Send(this, cmd + GlobalMessageCmd.DpDelMsgEndPart);
        }
    }
}
