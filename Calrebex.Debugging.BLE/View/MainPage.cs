/*
 * Builds a WPF page for one of three BLE tool types. CreatePage picks the builder from the tool
 * type, and each builder creates the shared common MainPage, adds a pair of MCU and module user
 * controls as tabs, and sets its message data type to Ble.
 */
using System;

namespace Calrebex.Debugging.BLE.View
{
    public class MainPage
    {
        public System.Windows.Controls.Page CreatePage(Debugging.Common.Enum.ToolType type)
        {
            switch (type)
            {
                case Debugging.Common.Enum.ToolType.BLE:
                    return CreateSinglePage();
                case Debugging.Common.Enum.ToolType.BLEMesh:
                    return CreateMeshPage();
                     
                case Debugging.Common.Enum.ToolType.BLEDoorLock:
                    return CreateDoorLockPage();
            }
            // Any other tool type falls through the switch and returns null, so callers must
            // handle a missing page.
            return null;
        }
        System.Windows.Controls.Page CreateMeshPage()
        {
            var page = new Debugging.Common.View.Controls.MainPage();
            // The three builders differ only in which MCU and module controls they pass here.
            page.AddTabItem(new MeshMCUUC(), new MeshModuleUC());
            page.SetMainShowMsgDataType(Debugging.Common.Enum.DebugHelperType.Ble);
            return page;
        }
        System.Windows.Controls.Page CreateSinglePage()
        {
            var page = new Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new SingleMCUUC(), new SingleModuleUC());
            page.SetMainShowMsgDataType(Debugging.Common.Enum.DebugHelperType.Ble);
            return page;
        }

        System.Windows.Controls.Page CreateDoorLockPage()
        {
            var page = new Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new DoorLockMCUUC(), new DoorLockModuleUC());
            page.SetMainShowMsgDataType(Debugging.Common.Enum.DebugHelperType.Ble);
            return page;
        }
    }
}
