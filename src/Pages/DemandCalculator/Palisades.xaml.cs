/*
 * Code-behind for a MAUI page that only loads its XAML layout.
 */
using Microsoft.Maui.Controls;

namespace Torvovex.Pages.DemandCalculator
{
    public partial class Palisades : ContentPage
    {
        public Palisades()
        {
            // Builds the page's controls as declared in its XAML.
            InitializeComponent();
        }
    }
}
