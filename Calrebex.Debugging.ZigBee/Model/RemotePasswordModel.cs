/*
 * A row model whose PasswordID raises PropertyChanged on every set, so a bound view shows the new
 * ID.
 */
using Calrebex.Debugging.Common.Helper;

namespace Calrebex.Debugging.ZigBee.Model
{
    /// <summary>
    /// 远程开门密码行模型（密码与密码ID）
    /// </summary>
    public class RemotePasswordModel : BaseListModel
    {
        private int _passwordID;
        public int PasswordID
        {
            get { return _passwordID; }
            set { _passwordID = value; RaisePropertyChanged(() => PasswordID); }
        }
    }
}
