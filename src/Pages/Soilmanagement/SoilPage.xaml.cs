/*
 * Defines a page whose content comes entirely from its compiled XAML markup.
 */
namespace Torvovex.Pages.Soilmanagement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SoilPage : ContentPage
{
	/// <summary>
	/// Builds the controls declared in XAML; without this call the page shows nothing.
	/// </summary>
	public SoilPage() => InitializeComponent();
}
