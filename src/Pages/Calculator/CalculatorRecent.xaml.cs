/*
 * Page listing saved calculations; its tap handlers take the SavedCalc bound to the tapped element
 * and run the model's open or remove command with it.
 */
namespace Torvovex.Pages.Calculator;

using Torvovex.Calculator;
using Torvovex.Translation;
using global::CommunityToolkit.Maui.Behaviors;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CalculatorRecent : ContentPage
{
    /// <summary>
    /// Typed view of the inherited binding context; the cast throws if another type was assigned
    /// through the base property.
    /// </summary>
    public new CalculatorModel? BindingContext
    {
        get => (CalculatorModel?)base.BindingContext;
        set => base.BindingContext = value;
    }
    public CalculatorRecent(CalculatorModel context)
    {
        InitializeComponent();
        BindingContext = context;
    }
    private void CalcsOpenCommand_Event(object sender, EventArgs e)
    {
        #pragma warning disable MVVMTK0034
        // Senders without a SavedCalc binding context are ignored.
        if (sender is BindableObject sp)
            if (sp.BindingContext is SavedCalc calc)
                BindingContext!.CalcsOpenCommand.Execute(calc);
        #pragma warning restore MVVMTK0034
    }
    private void CalcsRemoveCommand_Event(object sender, EventArgs e)
    {
        #pragma warning disable MVVMTK0034
        // Same lookup as the open handler, but runs the remove command.
        if (sender is BindableObject sp)
            if (sp.BindingContext is SavedCalc calc)
                BindingContext!.CalcsRemoveCommand.Execute(calc);
        #pragma warning restore MVVMTK0034
    }
}
