/*
 * Builds the ZigBee debugging page for a tool type. It pairs an MCU user control with a module
 * user control and adds both as tabs of a common MainPage set to show ZigBee data. Both apartment
 * tool types share the apartment pair, and every call makes new controls.
 */
namespace Calrebex.Debugging.ZigBee.View
{
    /// <summary>
    /// ZigBee调试页面：MCU页与模组页
    /// </summary>
    public class MainPage
    {
        public System.Windows.Controls.Page CreatePage(Debugging.Common.Enum.ToolType type)
        {
            switch (type)
            {
                case Debugging.Common.Enum.ToolType.UARTCommon:
                    return CreatePage(new ZigBeeMCUUC(), new ZigBeeModuleUC());
                case Debugging.Common.Enum.ToolType.ZigbeeDoorLock:
                    return CreatePage(new DoorLockMCUUC(), new DoorLockModuleUC());
                case Debugging.Common.Enum.ToolType.ApartmentDoorLock:
                case Debugging.Common.Enum.ToolType.ZigBeeApartmentDoorLock:
                    return CreatePage(new ApartmentMCUUC(), new ApartmentModuleUC());
            }
            // Any other tool type yields null, so the caller has to check for it.
            return null;
        }

        System.Windows.Controls.Page CreatePage(System.Windows.Controls.UserControl mcuUC, System.Windows.Controls.UserControl moduleUC)
        {
            var page = new Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(mcuUC, moduleUC);
            page.SetMainShowMsgDataType(Debugging.Common.Enum.DebugHelperType.ZigBee);
            return page;
        }
    }
}
