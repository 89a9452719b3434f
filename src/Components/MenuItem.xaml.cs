/*
 * A grid-based menu tile that sizes itself from the smaller dimension of the app's first window
 * and forwards taps to a bound command and an event. Each measure pass compares the window size
 * with the cached one and, only when it changed, queues a resize on the main thread. The resize
 * sets margin, width, row heights and two box heights as fractions of that dimension.
 */
using System.Windows.Input;

namespace Torvovex.Components;

public partial class MenuItem : Grid{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem));
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(MenuItem));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public new event EventHandler? Tapped;
    /// <summary>
    /// NaN never equals anything, so the first comparison always differs and the first measure
    /// triggers a resize.
    /// </summary>
    double appWidth = double.NaN;
    double appHeight = double.NaN;

    public MenuItem(){
        InitializeComponent();
    }

    protected override Size MeasureOverride(double widthConstraint, double heightConstraint) {
        Page_SizeChanged();
        return base.MeasureOverride(widthConstraint,heightConstraint);
    }

    void Page_SizeChanged(object? sender = null, EventArgs? e = null) {
        double newWidth = Application.Current?.Windows[0].Width ?? double.NaN;
        double newHeight = Application.Current?.Windows[0].Height ?? double.NaN;

        if(appWidth != newWidth || appHeight != newHeight) {
            appWidth = newWidth;
            appHeight = newHeight;
            // Queued rather than run directly, so the layout changes are applied after the current
            // measure call returns.
            MainThread.BeginInvokeOnMainThread(SizeUpdate);
        }
    }

    protected void SizeUpdate() {
        // Example: a 900 by 1600 window gives 900, so margin 10, width 375, rows 180 and 50, then
        // a 2-unit row.
        double minValue = Math.Min(appWidth, appHeight);
        double m = minValue / 90;
        double w = minValue / 2.4;
        double h1 = minValue / 5;
        double h2 = minValue / 18;

        Margin = m;
        WidthRequest = w;

        RowDefinitions = [
            new RowDefinition(h1), 
            new RowDefinition(h2), 
            new RowDefinition(new GridLength(2, GridUnitType.Absolute))
        ];

        boxGray.HeightRequest = h1;
        boxRed.HeightRequest = h2;
    }

    void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
        // The command runs before the event and always receives a null parameter.
        Command?.Execute(null);
        Tapped?.Invoke(sender, e);
    }
}
