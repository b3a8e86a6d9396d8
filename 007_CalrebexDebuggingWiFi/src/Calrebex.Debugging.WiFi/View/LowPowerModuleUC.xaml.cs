using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class LowPowerModuleUC : UserControl
    {
        public LowPowerModuleUC()
        {
            InitializeComponent();
        }
    }
}
