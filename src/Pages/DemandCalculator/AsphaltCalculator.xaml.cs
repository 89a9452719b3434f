/*
 * XAML content page whose constructor only loads the page's declared markup.
 */
using Torvovex.Base;
using Torvovex.Base.Models;
using Torvovex.Translation;

namespace Torvovex.Pages.DemandCalculator;

public partial class AsphaltCalculator : ContentPage
{
    public AsphaltCalculator()
    {
        InitializeComponent();
    }
}
