/*
 * Builds the WPF page for the NB tool type: a shared main page that holds the NB MCU and module
 * tabs.
 */
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.NB.View
{
    public class MainPage
    {
        public System.Windows.Controls.Page CreatePage(ToolType type)
        {
            // Only ToolType.NB gives a page; every other value falls through the default branch
            // and returns null, so callers must check the result.
            switch (type)
            {
                case ToolType.NB:
                    return CreateNBPage();
                default:
                    break;
            }
            return null;
        }

        private System.Windows.Controls.Page CreateNBPage()
        {
            Calrebex.Debugging.Common.View.Controls.MainPage page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            // The MCU control is passed first and the module control second, as on the DorriLix
            // page.
            page.AddTabItem(new NBMCUUC(), new NBModuleUC());
            page.SetMainShowMsgDataType(DebugHelperType.NB);
            return page;
        }
    }
}
