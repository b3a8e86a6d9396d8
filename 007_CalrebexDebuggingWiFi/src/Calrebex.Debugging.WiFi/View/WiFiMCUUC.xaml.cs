using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class WiFiMCUUC : UserControl
    {
        public WiFiMCUUC()
        {
            InitializeComponent();
        }
    }
}
