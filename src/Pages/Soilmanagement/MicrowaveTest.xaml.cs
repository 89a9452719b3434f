using Torvovex.Base.Models;

namespace Torvovex.Pages.Soilmanagement;

public partial class MicrowaveTest : ContentPage
{
    public MicrowaveTest(Page previousPage)
    {
        InitializeComponent();
        // The caller page reappears when this page leaves by any route, so cancellation resolves
        // the task with null; after a normal accept, TrySetResult keeps the earlier result.
        previousPage.Appearing += Rejected;
    }

    protected override bool OnBackButtonPressed()
    {
        Rejected();
        return true;
    }

    private void Rejected(object? sender = null, EventArgs? e = null)
    {
        if (BindingContext is MicrowaveTestModel mwt)
        {
            mwt.ActionTask.TrySetResult(null);
        }
    }

    public static async Task<double?> Show(Page previousPage)
    {
        var test = new MicrowaveTest(previousPage);
        var context = (MicrowaveTestModel)test.BindingContext;
        await AppShell.Navigation.PushAsync(test);
        // Pops only after a result exists, and only if the navigation bar's back arrow has not
        // already closed the page; Result cannot block here.
        await context.ActionTask.Task;
        previousPage.Appearing -= test.Rejected;
        if (AppShell.Navigation.NavigationStack.Contains(test))
            await AppShell.Navigation.PopAsync();
        return context.ActionTask.Task.Result;
    }
}
