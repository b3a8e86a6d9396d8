using System.Windows.Controls;

namespace Calrebex.Debugging.WiFi.View
{
    public partial class DoorLockMCUUC : UserControl
    {
        public DoorLockMCUUC()
        {
            InitializeComponent();
        }
    }
}
