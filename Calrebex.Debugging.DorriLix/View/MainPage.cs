/*
 * Builds the WPF page for the DorriLix tool type: a shared main page that holds the SMesh MCU and
 * module tabs.
 */
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.DorriLix.View
{
    public class MainPage
    {
        public System.Windows.Controls.Page CreatePage(ToolType type)
        {
            // Only ToolType.DorriLix produces a page; every other value returns null, so callers
            // must check the result.
            switch (type)
            {
                case ToolType.DorriLix:
                    return CreateSMeshPage();
            }
            return null;
        }

        private System.Windows.Controls.Page CreateSMeshPage()
        {
            Calrebex.Debugging.Common.View.Controls.MainPage page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            // The MCU control is passed first and the module control second.
            page.AddTabItem(new SMeshMCUUC(), new SMeshModuleUC());
            page.SetMainShowMsgDataType(DebugHelperType.DorriLix);
            return page;
        }
    }
}
