/*
 * Code-behind for a MAUI content page that only loads its XAML-defined layout.
 */
namespace Torvovex.Pages.Soilmanagement;

public partial class LabAdvertising : Microsoft.Maui.Controls.ContentPage
{
    public LabAdvertising()
    {
        InitializeComponent();
    }
}
