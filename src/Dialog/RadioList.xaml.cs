/*
 * Shows a modal list of radio choices and hands back the chosen index, or -1 when the user rejects
 * or goes back. Show pushes the page and awaits Action, which completes from whichever handler
 * fires first: a tap, a new check, the reject button or the back button. The tap, reject and back
 * handlers use TrySetResult, and the check handler tests IsCompleted first, so later events do not
 * overwrite the first choice.
 */
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Torvovex.Dialog;

public partial class RadioList
{
    public Task<int> Action => ActionTask.Task;
    private readonly TaskCompletionSource<int> ActionTask = new();
    private List<RadioItem> items = new();
    /// <summary>
    /// Index passed in as preselected. Re-checking it does not count as a choice, so only moving to
    /// another item closes the dialog.
    /// </summary>
    private int DefaultSelected;
    public RadioList(string title, string reject, string[] list, int selected = -1)
    {
        InitializeComponent();
        labelTitle.Text = title;
        buttonReject.Text = reject;
        DefaultSelected = selected;
        for (int i = 0; i < list.Length; i++)
        {
            items.Add(new RadioItem()
            {
                Value = list[i],
                Selected = i == selected
            });
        }
        listView.ItemsSource = items;
    }
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        listView.MaximumHeightRequest = height - 240;
    }
    protected override bool OnBackButtonPressed()
    {
        // TrySetResult leaves a choice that a tap or check already made.
        ActionTask.TrySetResult(-1);
        return base.OnBackButtonPressed(); // デフォルトの処理を続けたい場合
    }
    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        if (sender is BindableObject element)
        {
            if (element.BindingContext is RadioItem item)
            {
                // IndexOf finds the item by reference, so repeated strings in list still give
                // their own position. A check of the same tap may have chosen already.
                if (ActionTask.TrySetResult(items.IndexOf(item)))
                    await Navigation.PopModalAsync();
            }
        }
    }
    private async void Rejected(object? sender = null, EventArgs? e = null)
    {
        if (ActionTask.TrySetResult(-1))
            await Navigation.PopModalAsync();
    }
    private async void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Example: with list {A, B, C} and selected 1, B starts selected. When C becomes
            // Selected, i = 2 passes both tests and the result is 2. With selected -1, any
            // selected item counts.
            if(items[i].Selected && i != DefaultSelected && !ActionTask.Task.IsCompleted)
            {
                ActionTask.SetResult(i);
                await Navigation.PopModalAsync();
            }
        }
    }

    public static async Task<int> Show(string title, string reject, string[] list, int selected = -1)
    {
        RadioList popup = new RadioList(title, reject, list,selected);
        await AppShell.Navigation.PushModalAsync(popup);
        await popup.Action;
        return popup.Action.Result;
    }
}


internal sealed class RadioItem
{
    public object Raw { get; set; }
    public string Value { get; set; } = "";

    public bool Selected { get; set; } = false;
}
