/*
 * Bindable row models for a service list. Each property setter stores its value and raises a
 * change notification, even when the value is unchanged. The delete commands remove nothing
 * themselves. They broadcast the row object through the default MvvmLight messenger, so a
 * recipient registered for that message type does the handling. HKCmdInfo adds a Value text and a
 * token-addressed form of the same broadcast.
 */
using System;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Calrebex.Debugging.WiFi.Model
{
    public class HKServiceInfo : ObservableObject
    {
        private int _index;

        public int Index
        {
            get => _index;
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }

        private String _serviceName;

        public String ServiceName
        {
            get => _serviceName;
            set
            {
                _serviceName = value;
                RaisePropertyChanged(() => ServiceName);
            }
        }

        private String _serviceMark;

        public String ServiceMark
        {
            get => _serviceMark;
            set
            {
                _serviceMark = value;
                RaisePropertyChanged(() => ServiceMark);
            }
        }


        private string _features;

        public string Features
        {
            get => _features;
            set
            {
                _features = value;
                RaisePropertyChanged(() => Features);
            }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        private RelayCommand initDelCommand;

        /// <summary>
        /// Unless a command was assigned through the setter, each read builds a fresh RelayCommand
        /// bound to InitDelCmd.
        /// </summary>
        public RelayCommand InitDelCommand
        {
            get { return initDelCommand ?? new RelayCommand(InitDelCmd); }
            set => initDelCommand = value;
        }

        void InitDelCmd()
        {
            // The message type is inferred as HKServiceInfo, even when called on an HKCmdInfo, and
            // no token is passed, so the recipients are those registered for HKServiceInfo without
            // a token.
            Messenger.Default.Send(this);
        }


        /// <summary>
        /// These plain auto-properties hold raw byte payloads; assigning them raises no change
        /// notification, unlike the properties above.
        /// </summary>
        public byte[] SerConfigBytes { get; set; }
        public byte[] FeatureConfigBytes { get; set; }
    }

    public class HKCmdInfo : HKServiceInfo
    {
        private string _value;

        public String Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        private RelayCommand<string> delCommand;

        public RelayCommand<String> DelCommand
        {
            // As with InitDelCommand, a new RelayCommand<string> is built on each read unless one
            // was assigned.
            get { return delCommand ?? new RelayCommand<string>(DelCmd); }
            set => delCommand = value;
        }

        void DelCmd(String cmd)
        {
            // Here the message type is HKCmdInfo and the command parameter is the token, so a
            // recipient must register for HKCmdInfo with that same string to receive the row.
            Messenger.Default.Send(this, cmd);
        }
    }
}
