using System.Globalization;

namespace Torvovex.Components;

/// <summary>
/// True when at least one of the bound values is true.
/// </summary>
public class OneTrueMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => values.Any(value => value is true);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
