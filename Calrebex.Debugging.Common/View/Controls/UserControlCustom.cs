namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// Common的控件基类，即CommonTools.UserControlCustom（LoadControl在首次加载时初始化控件）
    /// </summary>
    public class UserControlCustom : CommonTools.UserControlCustom
    {
    }
}
