/*
 * Binds a formulary model and image to the page, then re-lays it out as side-by-side or stacked
 * when the allocated size changes.
 */
using Torvovex.Base.Models.Formulary;

namespace Torvovex.Pages.Formulary;

public partial class FormularyPage : ContentPage
{
    /// <summary>
    /// NaN compares unequal to every value, so the first size allocation always passes the change
    /// check.
    /// </summary>
    private double appWidth = double.NaN;
    private double appHeight = double.NaN;

    protected FormularyPage(FormularyBaseModel context, string source)
    {
        InitializeComponent();

        BindingContext = context;
        imgView.Source = source;
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (width != appWidth || height != appHeight)
        {
            appWidth = width;
            appHeight = height;

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // For example, a 1000x600 size is landscape: inputs get about 454 wide, the image
                // 500.
                if (appWidth > appHeight)
                {
                    stackMain.Orientation = StackOrientation.Horizontal;
                    stackInput.WidthRequest = appWidth / 2.2;
                    imgView.WidthRequest = appWidth / 2;
                }
                else
                {
                    stackMain.Orientation = StackOrientation.Vertical;
                    // A request of -1 clears the width so both views fall back to default sizing.
                    stackInput.WidthRequest = -1;
                    imgView.WidthRequest = -1;
                }
            });
        }
    }
}
