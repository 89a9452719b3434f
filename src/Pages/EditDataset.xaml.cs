/*
 * Page for editing a list of DataSet entries that the caller awaits. Show pushes the page, waits
 * for the model's ActionTask, pops the page and returns that task's result. Row buttons pass their
 * bound DataSetDisplay to the model's commands.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Torvovex.Base;
using Torvovex.Base.Models;
using Torvovex.Translation;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;

namespace Torvovex.Pages;

public partial class EditDataset : ContentPage {
	public new EditDatasetModel? BindingContext
	{
		get => (EditDatasetModel?)base.BindingContext;
		set => base.BindingContext = value;
	}

	public EditDataset(EditDatasetModel context)
	{
        InitializeComponent();
        BindingContext = context;
    }

    protected override bool OnBackButtonPressed()
    {
        // Setting the result to null lets Show resume and pop the page. Returning true cancels the
        // default back navigation, so the page is popped only once.
        BindingContext?.ActionTask.TrySetResult(null);
        return true;
    }

    public static async Task<List<DataSet>?> Show(List<DataSet> data)
    {
        var context = new EditDatasetModel(data);
        var view = new EditDataset(context);

        await AppShell.Navigation.PushAsync(view);
        await context.ActionTask.Task;

        await AppShell.Navigation.PopAsync();
        // Result does not block, because the task has already completed.
        return context.ActionTask.Task.Result;
    }

    private void DataEditCommand_Event(object sender, EventArgs e)
    {
        // Each row's buttons inherit that row's DataSetDisplay as their binding context. Senders
        // bound to anything else are ignored.
        if (sender is BindableObject senderObj && senderObj.BindingContext is DataSetDisplay dataSet)
            BindingContext?.DataEditCommand.Execute(dataSet);
    }

    private void DataRemoveCommand_Event(object sender, EventArgs e)
    {
        if (sender is BindableObject senderObj && senderObj.BindingContext is DataSetDisplay dataSet)
            BindingContext?.DataRemoveCommand.Execute(dataSet);
    }
}
