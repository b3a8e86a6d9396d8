using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class HomeKitModuleUC : UserControl
    {
        public HomeKitModuleUC()
        {
            InitializeComponent();
        }
    }
}
