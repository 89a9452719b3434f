// Stand-in for CommunityToolkit.Maui (not served by the registry): only the members the app calls.
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder untouched, whereas the real toolkit registers its handlers and
        /// services here.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }

    /// <summary>
    /// A colour for the light and the dark theme, usable as a resource.
    /// </summary>
    public class AppThemeColor
    {
        public Color? Light { get; set; }
        public Color? Dark { get; set; }
        public Color? Default { get; set; }

        public BindingBase GetBinding() => new AppThemeBinding { Light = Light, Dark = Dark, Default = Default };
    }

    /// <summary>
    /// Binds to the AppThemeColor stored in the application's resources under Key.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class AppThemeResourceExtension : IMarkupExtension<BindingBase>
    {
        public string Key { get; set; } = "";

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            if (Application.Current?.Resources.TryGetValue(Key, out var value) == true && value is AppThemeColor color)
            {
                return color.GetBinding();
            }
            throw new XamlParseException($"No AppThemeColor under the key {Key}");
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    /// <summary>
    /// Only stores StatusBarColor. The toolkit's behavior colours the platform status bar; this one
    /// changes nothing.
    /// </summary>
    public class StatusBarBehavior : Behavior<Page>
    {
        public static readonly BindableProperty StatusBarColorProperty =
            BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior), Colors.Transparent);

        public Color StatusBarColor
        {
            get => (Color)GetValue(StatusBarColorProperty);
            set => SetValue(StatusBarColorProperty, value);
        }
    }

    /// <summary>
    /// Only stores TintColor. The toolkit's behavior tints the attached view's image; this one
    /// leaves it as is.
    /// </summary>
    public class IconTintColorBehavior : Behavior<View>
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior));

        public Color? TintColor
        {
            get => (Color?)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;
    }

    public class IsStringNotNullOrEmptyConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    public static class ColorExtensions
    {
        public static Color WithRed(this Color color, double red) => new((float)red, color.Green, color.Blue, color.Alpha);

        public static Color WithGreen(this Color color, double green) => new(color.Red, (float)green, color.Blue, color.Alpha);

        public static Color WithBlue(this Color color, double blue) => new(color.Red, color.Green, (float)blue, color.Alpha);
    }
}
