/*
 * Bindable state for a dynamic-password screen: a list of AdminPwdModel rows, each with a check
 * flag, a name and a password, plus the typed password text and a message string. Every setter
 * stores the value and then raises PropertyChanged through MvvmLight's ObservableObject, so bound
 * views refresh.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.Common.Model
{
    public class DynamicPasswordModel : ObservableObject
    {

        private ObservableCollection<AdminPwdModel> _adminList;

        private string _inputDynamicPassword;

        private string _messageCmd;

        /// <summary>
        /// Assigning a new collection raises AdminList. Adding or removing rows is reported by the
        /// ObservableCollection itself, and a change to one row's fields is raised by that row.
        /// </summary>
        public ObservableCollection<AdminPwdModel> AdminList
        {
            get
            {
                return _adminList;
            }

            set
            {
                _adminList = value;
                RaisePropertyChanged(() => AdminList);
            }
        }

        public string InputDynamicPassword
        {
            get
            {
                return _inputDynamicPassword;
            }

            set
            {
                // No equality check comes first, so assigning the same text again still raises
                // PropertyChanged.
                _inputDynamicPassword = value;
                RaisePropertyChanged(() => InputDynamicPassword);
            }
        }

        public string MessageCmd
        {
            get
            {
                return _messageCmd;
            }

            set
            {
                _messageCmd = value;
                RaisePropertyChanged(() => MessageCmd);
            }
        }


    }

    /// <summary>
    /// One row of AdminList; IsChecked, AdminName and Password each notify bound views when set.
    /// </summary>
    public class AdminPwdModel: ObservableObject
    {
        private bool _isChecked;

        private string _adminName;

        private string _password;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public string AdminName
        {
            get
            {
                return _adminName;
            }

            set
            {
                _adminName = value;
                RaisePropertyChanged(() => AdminName);
            }
        }
        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
    }
}
