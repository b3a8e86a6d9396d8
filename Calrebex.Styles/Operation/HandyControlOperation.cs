using HandyControl.Controls;

namespace Calrebex.Styles.Operation
{
    public static class HandyControlOperation
    {
        /// <summary>
        /// Switches the language of the HandyControl controls ("en" or "zh-cn").
        /// </summary>
        public static void ChangeLanguage(string lang)
        {
            DateTimePicker.LanguageTag = lang;
        }
    }
}
