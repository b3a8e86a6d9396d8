/*
 * One-way WPF converter that shows a bound byte array as hex text. A value that is not a byte
 * array reaches ByteToHexStr as null, and ConvertBack always throws.
 */
using System;
using System.Windows.Data;
using Calrebex.Debugging.Common.Help;

namespace Calrebex.Debugging.Common.Converter
{
    /// <summary>
    /// 字节数组显示为十六进制字符串（如 "55 AA"）
    /// </summary>
    public class ByteToHexStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value as byte[]).ByteToHexStr();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
