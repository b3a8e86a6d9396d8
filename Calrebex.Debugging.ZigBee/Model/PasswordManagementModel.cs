/*
 * A row of super-administrator password management. MemberType and PasswordNo are plain fields
 * that raise no change notice, and WPF cannot bind to fields. The shown member type, the
 * can-change flag, the result choices and the picked result are properties that raise
 * PropertyChanged on every set, even when the value is unchanged. Nothing here keeps the picked
 * result inside its list.
 */
using System.Collections.ObjectModel;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Helper;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.ZigBee.Model
{
    /// <summary>
    /// 超级管理员密码管理行模型
    /// </summary>
    public class PasswordManagementModel : BaseListModel
    {
        /// <summary>
        /// 成员类型（协议值）
        /// </summary>
        public int MemberType;

        /// <summary>
        /// 密码序号（2字节）
        /// </summary>
        public byte[] PasswordNo;

        private string _memberTypeShow;
        public string MemberTypeShow
        {
            get { return _memberTypeShow; }
            set { _memberTypeShow = value; RaisePropertyChanged(() => MemberTypeShow); }
        }

        private bool _isCanChangePassword;
        /// <summary>
        /// 是否可修改上报的密码
        /// </summary>
        public bool IsCanChangePassword
        {
            get { return _isCanChangePassword; }
            set { _isCanChangePassword = value; RaisePropertyChanged(() => IsCanChangePassword); }
        }

        private ObservableCollection<ComboBoxInfoModel<PasswordManagementResult>> _passwordManagementResultList;
        public ObservableCollection<ComboBoxInfoModel<PasswordManagementResult>> PasswordManagementResultList
        {
            get { return _passwordManagementResultList; }
            set { _passwordManagementResultList = value; RaisePropertyChanged(() => PasswordManagementResultList); }
        }

        private ComboBoxInfoModel<PasswordManagementResult> _passwordManagementResult;
        public ComboBoxInfoModel<PasswordManagementResult> PasswordManagementResult
        {
            get { return _passwordManagementResult; }
            set { _passwordManagementResult = value; RaisePropertyChanged(() => PasswordManagementResult); }
        }
    }
}
