/*
 * Edits a data set's name and up to three values, one field per value label, and hides fields
 * without a label. The constructor fills the backing fields directly, so no change handlers run
 * while the page is set up. Save parses the shown fields and, when all are numbers, writes them
 * and the name into its own data set. It then completes ActionTask with that set, the result an
 * awaiting caller receives.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// Edits a copy of one data set: its name and the values its kind has (at most three).
/// </summary>
public partial class EditDataModel : ObservableObject
{
    private readonly DataSet data;

    public TaskCompletionSource<DataSet?> ActionTask { get; } = new();
    public bool Persistent { get; }
    public string SaveText => AppResources.Save;

    [ObservableProperty]
    private string? nameTextValue;
    [ObservableProperty]
    private string? value1TextValue;
    [ObservableProperty]
    private string? value2TextValue;
    [ObservableProperty]
    private string? value3TextValue;

    public string Value1TextLabel => Label(0);
    public string Value2TextLabel => Label(1);
    public string Value3TextLabel => Label(2);
    public bool Value1TextVisible => data.ValueLabels.Length > 0;
    public bool Value2TextVisible => data.ValueLabels.Length > 1;
    public bool Value3TextVisible => data.ValueLabels.Length > 2;

    public EditDataModel(DataSet data, bool persistent)
    {
        this.data = data.Copy();
        Persistent = persistent;
        nameTextValue = this.data.Name;
        var values = this.data.Values;
        value1TextValue = Text(values, 0);
        value2TextValue = Text(values, 1);
        value3TextValue = Text(values, 2);
    }

    private string Label(int i) => i < data.ValueLabels.Length ? data.ValueLabels[i] : "";

    /// <summary>
    /// Values beyond the set's count give null; for example, a set with two values leaves field
    /// three empty.
    /// </summary>
    private static string? Text(double[] values, int i) => i < values.Length ? values[i].ToString(CultureInfo.CurrentCulture) : null;

    /// <summary>
    /// A value that is no number is refused with an alert and the page stays open.
    /// </summary>
    [RelayCommand]
    private async Task Save()
    {
        string?[] texts = [Value1TextValue, Value2TextValue, Value3TextValue];
        // Only as many values as labels are read, so the texts of hidden fields are ignored.
        var values = new double[data.ValueLabels.Length];
        for (int i = 0; i < values.Length; i++)
        {
            var value = AppSettings.Parse(texts[i]);
            if (value == null)
            {
                await PlatformService.Dialog.Alert(AppResources.InvalidInput, string.Format(CultureInfo.CurrentCulture, AppResources.NotANumber, texts[i]), AppResources.OK);
                // Returning here leaves the name and values unchanged and ActionTask still
                // pending, so the user can correct the field and save again.
                return;
            }
            values[i] = value.Value;
        }
        data.Name = NameTextValue ?? "";
        data.Values = values;
        // TrySetResult makes a second save after completion do nothing instead of throwing.
        ActionTask.TrySetResult(data);
    }
}
