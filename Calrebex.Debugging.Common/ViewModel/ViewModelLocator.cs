/*
 * Exposes the view models for XAML binding. Every property getter constructs a new instance on
 * each read, so two bindings to the same property get separate view models with no shared state.
 * Each construction also reruns that view model's constructor, which for example rereads the
 * settings file or registers for messages again.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
        }
        public DataPointViewModel DPView
        {
            get
            {
                return new DataPointViewModel();
            }
        }

        public SendDataSetViewModel SetView
        {
            get
            {
                return new SendDataSetViewModel();
            }
        }     
        public AboutViewModel AboutView
        {
            get
            {
                return new AboutViewModel();
            }
        }

        public HexSendViewModel HexSendView
        {
            get
            {
                return new HexSendViewModel();
            }
        }
        /// <summary>
        /// DP参考
        /// </summary>
        public DpExceptionViewModel DpExceptionView
        {
            get
            {
                return new DpExceptionViewModel();
            }
        }
        /// <summary>
        /// DP列表
        /// </summary>
        public DataPointListViewModel DataPointListView
        {
            get
            {
                return new DataPointListViewModel();
            }
        }

        /// <summary>
        /// 动态密码
        /// </summary>
        public DynamicPasswordViewModel DynamicPwdView
        {
            get
            {
                return new DynamicPasswordViewModel();
            }
        }
        /// <summary>
        /// Has an empty body, so calling it releases nothing.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
