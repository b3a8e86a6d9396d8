/*
 * Builds a WPF page for a chosen tool type from the shared common MainPage control. CreatePage
 * switches on the ToolType to one of four builders. Each builder makes a new common page, adds one
 * MCU control and one module control for that tool through AddTabItem, and sets the message data
 * type to DebugHelperType.WiFi. Nothing is kept between calls.
 */
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.View.Controls;
using Calrebex.Debugging.WiFi.View;

namespace Calrebex.Debugging.WiFi.View
{
    public class MainPage
    {
        /// <summary>
        /// Callers must handle null, which comes back for any ToolType other than these four.
        /// </summary>
        public System.Windows.Controls.Page CreatePage(ToolType type)
        {
            switch (type)
            {
                case ToolType.WiFi:
                    return CreateWiFiPage();
                case ToolType.WiFiDoorLock:
                    return CreateDoorLockPage();
                case ToolType.WiFiLowPower:
                    return CreateLowPowerPage();
                case ToolType.HomeKit:
                    return CreateHomeKitPage();
                default:
                    break;
            }
            return null;
        }

        private System.Windows.Controls.Page CreateWiFiPage()
        {
            // The name is fully qualified because a bare MainPage here would resolve to this
            // enclosing class, not the common control.
            Calrebex.Debugging.Common.View.Controls.MainPage page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new WiFiMCUUC(), new WiFiModuleUC());
            page.SetMainShowMsgDataType(DebugHelperType.WiFi);
            return page;
        }

        private System.Windows.Controls.Page CreateDoorLockPage()
        {
            Calrebex.Debugging.Common.View.Controls.MainPage page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new DoorLockMCUUC(), new DoorLockModuleUC());
            page.SetMainShowMsgDataType(DebugHelperType.WiFi);
            return page;
        }

        private System.Windows.Controls.Page CreateLowPowerPage()
        {
            Calrebex.Debugging.Common.View.Controls.MainPage page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new LowPowerMCUUC(), new LowPowerModuleUC());
            page.SetMainShowMsgDataType(DebugHelperType.WiFi);
            return page;
        }

        private System.Windows.Controls.Page CreateHomeKitPage()
        {
            Calrebex.Debugging.Common.View.Controls.MainPage page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new HomeKitMCUUC(), new HomeKitModuleUC());
            // HomeKit also uses the WiFi message data type, like the other three builders.
            page.SetMainShowMsgDataType(DebugHelperType.WiFi);
            return page;
        }
    }
}
