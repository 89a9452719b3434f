// Stand-in for the WinUI types the app's AdvancedEntry styles: a text box that no platform view
// ever is here, so the app finds none and leaves it alone.
namespace Windows.UI
{
    public record struct Color(byte A, byte R, byte G, byte B);
}

namespace Microsoft.UI
{
    public static class Colors
    {
        public static global::Windows.UI.Color Transparent => new(0, 255, 255, 255);
    }
}

namespace Microsoft.UI.Xaml
{
    public record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
    }

    public enum FocusState
    {
        Unfocused,
        Pointer,
        Keyboard,
        Programmatic,
    }

    public class RoutedEventArgs : EventArgs;

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace Microsoft.UI.Xaml.Media
{
    public class Brush;

    public class SolidColorBrush(global::Windows.UI.Color color) : Brush
    {
        public global::Windows.UI.Color Color { get; } = color;
    }
}

namespace Microsoft.UI.Xaml.Controls
{
    public class TextBox
    {
        public Thickness Padding { get; set; }
        public Thickness BorderThickness { get; set; }
        public Media.Brush? Background { get; set; }
        public Dictionary<object, object> Resources { get; } = [];

        public event RoutedEventHandler? Loaded;

        public bool Focus(FocusState value) => value != FocusState.Unfocused;
    }
}
