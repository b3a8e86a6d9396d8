using System;
using System.Windows.Controls;

namespace CommonTools
{
    /// <summary>
    /// Base of the program's controls: LoadControl runs the control's set-up once, on its first load.
    /// </summary>
    public class UserControlCustom : UserControl
    {
        private bool isControlLoaded;

        protected void LoadControl(Action initControl)
        {
            if (isControlLoaded) return;
            isControlLoaded = true;
            initControl?.Invoke();
        }
    }
}
