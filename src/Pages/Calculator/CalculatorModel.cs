/*
 * Overrides navigateToRecent to push a CalculatorRecent page, constructed with this model, onto
 * AppShell's navigation stack.
 */
using Torvovex.Calculator;

namespace Torvovex.Pages.Calculator;

public class CalculatorModel: AbstractCalculatorModel
{
    public override async Task navigateToRecent()
    {
        await AppShell.Navigation.PushAsync(new CalculatorRecent(this));
    }
}
