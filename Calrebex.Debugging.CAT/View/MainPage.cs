/*
 * Builds the CAT.1 tool page. CreatePage returns null for every ToolType except Cat1. For Cat1 it
 * builds a common MainPage holding an MCU tab and a module tab, with the message data type set to
 * Cat.
 */
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.CAT.View
{
    public class MainPage
    {
        public System.Windows.Controls.Page CreatePage(ToolType type)
        {
            switch (type)
            {
                case ToolType.Cat1:
                    return CreateCatPage();
            }
            return null;
        }

        private System.Windows.Controls.Page CreateCatPage()
        {
            var page = new Calrebex.Debugging.Common.View.Controls.MainPage();
            page.AddTabItem(new CatMCUUC(), new CatModuleUC());
            page.SetMainShowMsgDataType(DebugHelperType.Cat);
            return page;
        }
    }
}
