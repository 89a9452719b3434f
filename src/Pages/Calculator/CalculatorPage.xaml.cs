using System.Threading.Tasks;

namespace Torvovex.Pages.Calculator;

/// <summary>
/// A fraction calculator, backed up by <see cref="CalculatorModel"/>.
/// </summary>
public partial class CalculatorPage : ContentPage
{
    /// <param name="result">Is true when the calculated result is to be sent back to the caller</param>
    /// <param name="startInput">The current text at a <see cref="Microsoft.Maui.Controls.View.Focus">focused</see> Editor</param>
    public CalculatorPage(bool result = false, string startInput = null)
    {
        InitializeComponent();
        if (result)
        {
            if (BindingContext is CalculatorModel d)
            {
                d.SendResult = true;
                d.EntryText = startInput ?? "";
            }
        }
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (BindingContext is CalculatorModel c)
        {
            // Size updates are queued to the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                c.SizeUpdate(width, height);
            });
        }
    }

    /// <inheritdoc />
    protected override void OnDisappearing()
    {
        if (BindingContext is CalculatorModel c)
        {
            // Leaving the page cancels a pending Show call so it returns NaN; TrySet does nothing
            // if a result was already set.
            c.ActionTask.TrySetCanceled();
            // Saving runs off the UI thread so leaving is not held up.
            Task.Run(c.CalcsSave);
        }
    }

    /// <summary>
    /// Open the calculator by pushing it onto the navigation stack.
    /// </summary>
    /// <param name="startInput">The current text at a <see cref="Microsoft.Maui.Controls.View.Focus">focused</see> Editor if undefined.</param>
    /// <returns>The calculated result or NaN</returns>
    public static async Task<double> Show(string startInput = null)
    {
        var c = new CalculatorPage(true, startInput);
        if (c.BindingContext is CalculatorModel calculatorModel)
        {
            await AppShell.Navigation.PushAsync(c);
            try
            {
                // Completes only when the model sets a result or the page is closed. Closing first
                // cancels it, which lands in the catch below and returns NaN.
                await calculatorModel.ActionTask.Task;
                // The page is popped here only after a result; closing already removed it in the
                // cancel case.
                await AppShell.Navigation.PopAsync();
                return calculatorModel.ActionTask.Task.Result;
            }
            catch (TaskCanceledException)
            {
                return double.NaN;
            }

        }

        // Without a CalculatorModel the page is never shown.
        return double.NaN;
    }
}
