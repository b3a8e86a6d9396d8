using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary> 关于模型类</summary>
    public class AboutModel : ObservableObject
    {
        private string toolVer;
        /// <summary> 工具版本</summary>
        public string ToolVer
        {
            get => toolVer;
            set
            {
                toolVer = value;
                // The expression form takes the property name from the lambda, so a rename keeps
                // the notification matched.
                RaisePropertyChanged(() => ToolVer);
            }
        }
        private string buildVer;
        /// <summary>生成版本</summary>
        public string BuildVer
        {
            get => buildVer;
            set
            {
                buildVer = value;
                RaisePropertyChanged(() => BuildVer);
            }
        }
        private string revisionVer;
        /// <summary> 修订版本</summary>
        public string RevisionVer
        {
            get => revisionVer;
            set
            {
                revisionVer = value;
                RaisePropertyChanged(() => RevisionVer);
            }
        }
        private string copyright;
        /// <summary> 版权</summary>
        public string Copyright
        {
            get => copyright;
            set
            {
                copyright = value;
                RaisePropertyChanged(() => Copyright);
            }
        }
    }

}
