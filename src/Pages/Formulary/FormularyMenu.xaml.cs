using Torvovex.Base.Models;
using Torvovex.Components;
using Torvovex.Translation;

namespace Torvovex.Pages.Formulary;

/// <summary>
/// The main menu page of the formula section.
/// </summary>
public partial class FormularyMenu : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FormularyMenu"/> class.
    /// </summary>
    public FormularyMenu()
    {
        // The menu items and their commands come from the XAML, which creates its own
        // FormularyModel as binding context.
        InitializeComponent();
    }
}
