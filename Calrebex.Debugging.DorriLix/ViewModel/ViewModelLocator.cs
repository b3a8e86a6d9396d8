using Calrebex.Debugging.DorriLix.ViewModel;

namespace Calrebex.Debugging.DorriLix.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        #region O
        /// <summary>
        /// Each read builds a new view model, so two bindings to the same property never share
        /// state or see each other's changes.
        /// </summary>
        public SMeshMCUViewModel SMeshMCU
        {
            get { return new SMeshMCUViewModel(); }
        }
        public SMeshModuleViewModel SMeshModule
        {
            get { return new SMeshModuleViewModel(); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ViewModelLocator()
        {
        }
        /// <summary>
        /// 清理时执行的方法
        /// </summary>
        public static void Cleanup()
        {
        }
        #endregion
    }
}
