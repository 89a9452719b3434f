/*
 * Code-behind for a page whose constructor only builds the content declared in its XAML.
 */
namespace Torvovex.Pages.Formulary;

public partial class AngleConversionPage : ContentPage
{
    public AngleConversionPage()
    {
        InitializeComponent();
    }
}
