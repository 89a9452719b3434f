/*
 * Code-behind for the demand calculator menu page; its constructor only builds the XAML-defined
 * layout through InitializeComponent.
 */
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;
using Torvovex.Base.Models;

namespace Torvovex.Pages.DemandCalculator;

public partial class DemandCalculatorMenu : ContentPage
{
	public DemandCalculatorMenu()
    {
        InitializeComponent();
    }
}
