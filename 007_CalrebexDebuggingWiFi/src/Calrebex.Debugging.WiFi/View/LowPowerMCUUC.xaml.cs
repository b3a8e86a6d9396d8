using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class LowPowerMCUUC : UserControl
    {
        public LowPowerMCUUC()
        {
            InitializeComponent();
        }
    }
}
