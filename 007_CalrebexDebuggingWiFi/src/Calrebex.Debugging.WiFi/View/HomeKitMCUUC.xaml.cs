using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class HomeKitMCUUC : UserControl
    {
        public HomeKitMCUUC()
        {
            InitializeComponent();
        }
    }
}
