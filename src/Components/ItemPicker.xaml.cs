/*
 * A tappable grid control that shows the names of its bound DataSet items in a platform choice
 * dialog and writes the user's pick back into a bindable property. On each tap it first runs
 * ClickCommand, then opens the dialog only if IsUsable is true and no dialog is already pending.
 * When no index is set but SelectedItem is, the pick is stored as SelectedItem; otherwise it is
 * stored as SelectedIndex. A dialog result of -1 counts as cancel and leaves both untouched.
 */
using Torvovex.Base;
using System.Collections.Generic;
using System.Windows.Input;

namespace Torvovex.Components;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ItemPicker : Grid
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<DataSet>), typeof(ItemPicker));
    /// <summary>
    /// The default of -1 means no index is chosen, which sends a tap down the SelectedItem branch
    /// whenever SelectedItem is non-null.
    /// </summary>
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ItemPicker), defaultValue: -1);
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(DataSet), typeof(ItemPicker), null);
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ItemPicker));
    public static readonly BindableProperty DialogTitleProperty = BindableProperty.Create(nameof(DialogTitle), typeof(string), typeof(ItemPicker));
    public static readonly BindableProperty IsUsableProperty = BindableProperty.Create(nameof(IsUsable), typeof(bool), typeof(ItemPicker), defaultValue: true);
    public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(ItemPicker));

    public IEnumerable<DataSet> ItemsSource
    {
        get => (IEnumerable<DataSet>)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    public DataSet SelectedItem
    {
        get => (DataSet)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string DialogTitle
    {
        get => (string)GetValue(DialogTitleProperty);
        set => SetValue(DialogTitleProperty, value);
    }

    public bool IsUsable
    {
        get => (bool)GetValue(IsUsableProperty);
        set => SetValue(IsUsableProperty, value);
    }

    public ICommand ClickCommand
    {
        get => (ICommand)GetValue(ClickCommandProperty);
        set => SetValue(ClickCommandProperty, value);
    }

    /// <summary>
    /// Set before the dialog is awaited and cleared after it returns, so further taps cannot open a
    /// second dialog meanwhile.
    /// </summary>
    bool isFunctionRunning = false;

    public ItemPicker()
    {
        InitializeComponent();
    }

    async void Tapped_Event(object sender, EventArgs e)
    {
        // Runs on every tap with a null parameter, even when IsUsable is false or a dialog is
        // already open.
        ClickCommand?.Execute(null);

        if (IsUsable && !isFunctionRunning)
        {
            isFunctionRunning = true;
            // リストにデータを格納し表示する
            string[]? items = ItemsSource?.Select(x => x.Name ?? "").ToArray() ?? [];
            // 未選択状態で値が指定されていた場合
            if (SelectedIndex == -1 && SelectedItem != null)
            {
                // Locates SelectedItem with IndexOf so it is preselected, e.g. the third item
                // gives 2; an item not in the list gives -1.
                int index = ItemsSource?.ToList().IndexOf(SelectedItem) ?? -1;
                int choiceIndex = await PlatformService.Dialog.Choice(DialogTitle ?? Title, items, Translation.AppResources.Cancel, index);
                // キャンセル
                if (choiceIndex != -1)
                {
                    // Only SelectedItem changes here and SelectedIndex stays -1, so later taps
                    // keep taking this branch.
                    SelectedItem = ItemsSource.ElementAtOrDefault(choiceIndex);
                }
            }
            else
            {
                int choiceIndex = await PlatformService.Dialog.Choice(DialogTitle ?? Title, items, Translation.AppResources.Cancel, SelectedIndex);
                // キャンセル
                if (choiceIndex != -1)
                {
                    // Only the index is written here; SelectedItem is not updated to match.
                    SelectedIndex = choiceIndex;
                }
            }
            isFunctionRunning = false;
        }
    }
}
