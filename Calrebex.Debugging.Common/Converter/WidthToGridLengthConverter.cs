/*
 * Converts a bound double into a pixel GridLength for a grid row or column and back to its numeric
 * Value; the casts throw if the bound value has another type.
 */
using System;
using System.Windows.Data;
using System.Windows;
 
namespace Calrebex.Debugging.Common.Converter
{
    public class WidthToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new GridLength((double)value);   //这一段不用分类型判断，这是由绑定的target决定已经定值了（削足适履 = =）
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((GridLength)value).Value;
        }
    }
}
