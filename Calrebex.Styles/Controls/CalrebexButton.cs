using System.Windows.Controls;

namespace Calrebex.Styles.Controls
{
    /// <summary>
    /// The program's button.
    /// </summary>
    public class CalrebexButton : Button
    {
    }
}
