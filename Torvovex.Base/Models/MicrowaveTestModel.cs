using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// The microwave test: water weight = moist − dry sample weight, water content = (moist − dry) ÷
/// dry × 100 %. Applying hands the content to the soil page.
/// </summary>
public partial class MicrowaveTestModel : UnitsModel
{
    private double? percent;

    /// <summary>
    /// Completes with the applied water content, or null when the test is left without it.
    /// </summary>
    public TaskCompletionSource<double?> ActionTask { get; } = new();

    [ObservableProperty]
    private string? wetTextValue;
    [ObservableProperty]
    private string? dryTextValue;
    [ObservableProperty]
    private string? resultWeight;
    [ObservableProperty]
    private string? resultPercent;

    partial void OnWetTextValueChanged(string? value) => Calculate();
    partial void OnDryTextValueChanged(string? value) => Calculate();

    /// <summary>
    /// An empty field, or a dry sample heavier than the moist one, gives no result.
    /// </summary>
    private void Calculate()
    {
        percent = null;
        ResultWeight = null;
        if (Num(WetTextValue) is double wet && Num(DryTextValue) is double dry && dry > 0 && wet >= dry)
        {
            ResultWeight = Show(wet - dry);
            percent = AppSettings.Current.Round((wet - dry) / dry * 100);
        }
        ResultPercent = Show(percent);
    }

    protected override void UnitsChanged(double length, double weight)
    {
        WetTextValue = Scale(WetTextValue, weight);
        DryTextValue = Scale(DryTextValue, weight);
    }

    [RelayCommand]
    private void Accepted()
    {
        if (percent != null) ActionTask.TrySetResult(percent);
    }
}
