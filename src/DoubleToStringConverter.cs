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
		// Empty or whitespace text yields null rather than zero; text that is not a number in the
		// given culture throws a FormatException.
		if (!string.IsNullOrWhiteSpace(value as string))
		{
			return System.Convert.ToDouble(value, culture);
		}
		return null;
	}
}
