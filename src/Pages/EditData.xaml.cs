/*
 * Pushes an edit page, waits until its model's ActionTask completes, then pops the page and
 * returns that result, which is null when back is pressed.
 */
using Torvovex.Base;
using Torvovex.Base.Models;

namespace Torvovex.Pages;

public partial class EditData : ContentPage
{
    public EditData(EditDataModel context)
	{
        InitializeComponent();
        BindingContext = context;
	}

    protected override bool OnBackButtonPressed()
    {
        if (BindingContext is EditDataModel model)
        {
            // Completing with null lets Show resume and pop the page; TrySetResult does nothing if
            // the task already completed.
            model.ActionTask.TrySetResult(null);
        }

        // Returning true cancels the default back navigation, so only Show pops the page.
        return true;
    }

    public static async Task<DataSet?> Show(DataSet data, bool persistent = true)
    {
        EditDataModel context = new(data, persistent);
        EditData page = new(context);

        await AppShell.Navigation.PushAsync(page);
        await context.ActionTask.Task;
        await AppShell.Navigation.PopAsync();

        return context.ActionTask.Task.Result;
    }
}
