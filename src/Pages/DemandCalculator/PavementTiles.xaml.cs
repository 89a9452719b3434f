/*
 * Code-behind for a page that only loads its XAML-defined layout.
 */
namespace Torvovex.Pages.DemandCalculator;

public partial class PavementTiles : ContentPage
{
    public PavementTiles()
    {
        // Builds the XAML elements; nothing else happens at construction.
        InitializeComponent();
    }
}
