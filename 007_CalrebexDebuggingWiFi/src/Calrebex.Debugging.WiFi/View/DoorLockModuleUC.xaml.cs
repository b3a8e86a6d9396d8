using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class DoorLockModuleUC : UserControl
    {
        public DoorLockModuleUC()
        {
            InitializeComponent();
        }
    }
}
