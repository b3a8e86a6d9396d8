using System.Reflection;
using GalaSoft.MvvmLight;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.ViewModel
{
    /// <summary>
    /// 关于：程序的版本与版权
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        public AboutViewModel()
        {
            // GetEntryAssembly can return null, for example when the code is loaded from unmanaged
            // code, so the assembly holding this class is used instead.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var version = assembly.GetName().Version;
            AboutModel = new AboutModel
            {
                ToolVer = $"V{version.Major}.{version.Minor}.{version.Build}",
                BuildVer = version.Build.ToString(),
                RevisionVer = version.Revision.ToString(),
                Copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright
            };
        }

        public AboutModel AboutModel { get; }
    }
}
