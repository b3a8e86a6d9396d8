/*
 * Turns a bound value into display text by looking up the key "Dict_" plus the value's text in the
 * resource dictionary held by SingletonInfo, and falls back to the value's own text.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Converter
{
    /// <summary>
    /// 枚举转换成描述(客观一点说这个真的挺好的，减少了字典表，全球化也更简单了，不用管UI有多少控件)
    /// </summary>
    public class EnumToNetStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // For example a value Success is looked up as Dict_Success; if globalresdic is
                // still null or the lookup throws, the catch logs it and the raw text is returned.
                return SingletonInfo.GetInstance().globalresdic["Dict_" + value].ToString();//把枚举转换成描述
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error("枚举转字符描述失败："+ex);
            }
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back never recovers the enum; it always returns the text stored under
            // Dict_Unknown.
            return SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
        }
    }
}
