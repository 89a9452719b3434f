/*
 * Shows a page built from its XAML markup; the constructor only loads it.
 */
namespace Torvovex.Pages;

public partial class License : ContentPage
{
    public License()
    {
        InitializeComponent();
    }
}
