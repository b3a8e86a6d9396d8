using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class WiFiModuleUC : UserControl
    {
        public WiFiModuleUC()
        {
            InitializeComponent();
        }
    }
}
