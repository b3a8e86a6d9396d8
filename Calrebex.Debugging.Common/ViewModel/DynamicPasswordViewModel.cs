/*
 * Backs the dynamic-password panel. DataModel holds what the user typed and which administrators
 * are ticked. Both commands end in SendDynamicPassword, which validates the input and passes a
 * reduced copy through the messenger to whatever handler registered under DataModel.MessageCmd. A
 * bool message on a fixed token sets IsCheckPwdLength, which CheckPwd reads.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.ViewModel
{
    public class DynamicPasswordViewModel : ViewModelBase
    {
        private RelayCommand _dynamicPasswordUnlockCommand;
        private RelayCommand _checkPwdCommand;

        private DynamicPasswordModel dataModel;

        public DynamicPasswordModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                RaisePropertyChanged(() => DataModel);
            }
        }

        /// <summary>
        /// Set only by the messenger registration in the constructor, and stays false until such a
        /// message arrives.
        /// </summary>
        private bool IsCheckPwdLength = false;

        public DynamicPasswordViewModel()
        {
            DataModel = new DynamicPasswordModel();

            Messenger.Default.Register<bool>(this, "密码进制服务", (msg) =>
            {
                IsCheckPwdLength = msg;
            });
        }

        /// <summary>
        /// 开锁命令
        /// </summary>
        public RelayCommand DynamicPasswordUnlockCommand
        {
            // While no command has been assigned, each read returns a fresh RelayCommand bound to
            // OpenDoor.
            get { return _dynamicPasswordUnlockCommand ?? (new RelayCommand(OpenDoor, false)); }
            set { _dynamicPasswordUnlockCommand = value; }
        }
        /// <summary>
        /// 校验密码命令
        /// </summary>
        public RelayCommand CheckPwdCommand
        {
            get { return _checkPwdCommand ?? (new RelayCommand(CheckPwd, false)); }
            set { _checkPwdCommand = value; }
        }


        /// <summary>
        /// 发送动态密码
        /// </summary>
        private void OpenDoor()
        {
            SendDynamicPassword(false);
        }
        /// <summary>
        /// 校验密码指令
        /// </summary>
        private void CheckPwd()
        {
            if (!IsCheckPwdLength)
                SendDynamicPassword(true);
            else
                SendDynamicPassword(false);
        }
        /// <summary>
        /// 发送动态密码
        /// </summary>
        private void SendDynamicPassword(bool isCheckLen)
        {
            // Without a MessageCmd there is no recipient token, so the call returns without
            // showing the user any message.
            if (string.IsNullOrEmpty(DataModel.MessageCmd))
            {
                return;
            }
            if (string.IsNullOrEmpty(DataModel.InputDynamicPassword))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_DynamicPwdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Every ticked administrator must have a password. A single ticked entry with an empty
            // password blocks the send and shows a message.
            if (DataModel.AdminList != null && DataModel.AdminList.ToList().FirstOrDefault(p => p.IsChecked && string.IsNullOrEmpty(p.Password)) != null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_SelectedAdminPwdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // A new model is sent rather than DataModel itself. It holds only the password and the
            // ticked administrators, or an empty collection when AdminList is null. MessageCmd is
            // not copied because it serves only as the token.
            DynamicPasswordModel dynamicPassWordInfo = new DynamicPasswordModel();
            dynamicPassWordInfo.InputDynamicPassword = DataModel.InputDynamicPassword;
            dynamicPassWordInfo.AdminList = new ObservableCollection<AdminPwdModel>(DataModel.AdminList?.Where(p => p.IsChecked) ?? Enumerable.Empty<AdminPwdModel>());
            Messenger.Default.Send<DynamicPasswordModel>(dynamicPassWordInfo, DataModel.MessageCmd);
        }
    }
}
