using System.Globalization;

namespace Torvovex;

/// <summary>
/// Bridges numeric bindings and text entries using the binding culture, so the decimal separator
/// follows that culture in both directions.
/// </summary>
public class DoubleToStringConverter : IValueConverter
{
	public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
	{
		if (value is null)
		{
			return "";
		}
		return System.Convert.ToString(value, culture);
	}

	public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
	{
		// Empty or whitespace text, or text that is not a number in the given culture, yields null
		// rather than zero.
		if (double.TryParse(value as string, NumberStyles.Float | NumberStyles.AllowThousands, culture, out var number))
		{
			return number;
		}
		return null;
	}
}
