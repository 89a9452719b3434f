/*
 * A settings row built on StackLayout that exposes text, detail, source, color and command as
 * bindable properties, each CLR property reading and writing through its static BindableProperty
 * so XAML bindings and code share one value. When tapped with a command set, it runs the command
 * and flashes a grey background as feedback.
 */
using System.Windows.Input;
using CommunityToolkit.Maui.Converters;

namespace Torvovex.Components;

public partial class SettingsCell : StackLayout
{
    public new string Text { 
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }
    public string Detail {
        get { return (string)GetValue(DetailProperty); }
        set { SetValue(DetailProperty, value); }
    }
    public string Source {
        get { return (string)GetValue(SourceProperty); }
        set { SetValue(SourceProperty, value); }
    }
    public new Color Color {
        get { return (Color)GetValue(ColorProperty); }
        set { SetValue(ColorProperty, value); }
    }
    public new ICommand Command {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }
    public SettingsCell()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// The handler is async void so the 100 ms pause does not block the UI thread; with no command
    /// the row shows no flash and does nothing.
    /// </summary>
    private async void Grid_Tapped(object sender, TappedEventArgs e)
    {
        if (Command != null)
        {
            BackgroundColor = Colors.Grey;
            // The command always receives a null parameter.
            Command?.Execute(null);
            await Task.Delay(100); // 100 milliseconds delay
            // Resetting to null clears any background set before the tap rather than restoring it.
            BackgroundColor = null;
        }
    }

    /// <summary>
    /// All five properties default to null until bound or set.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text), typeof(string), typeof(SettingsCell), null);
    public static readonly BindableProperty DetailProperty = BindableProperty.Create(
        nameof(Detail), typeof(string), typeof(SettingsCell), null);
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(
        nameof(Source), typeof(string), typeof(SettingsCell), null);
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(
        nameof(Color), typeof(Color), typeof(SettingsCell), null);
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(
        nameof(Command), typeof(ICommand), typeof(SettingsCell), null);
}
