using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// A page's length and weight units, chosen from the toolbar and starting at the settings' units.
/// </summary>
public abstract partial class UnitsModel : ObservableObject
{
    [ObservableProperty, NotifyPropertyChangedFor(nameof(CurrentLengthUnit))]
    private int lengthUnit = AppSettings.Current.LengthUnit;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(CurrentWeightUnit))]
    private int weightUnit = AppSettings.Current.WeightUnit;

    public string CurrentLengthUnit => Unit.Lengths[LengthUnit].Symbol;
    public string CurrentWeightUnit => Unit.Weights[WeightUnit].Symbol;

    /// <summary>
    /// Metres per length unit and kilograms per weight unit.
    /// </summary>
    protected double LengthFactor => Unit.Lengths[LengthUnit].Factor;
    protected double WeightFactor => Unit.Weights[WeightUnit].Factor;

    [RelayCommand]
    private async Task ChangeLengthUnits()
    {
        var old = LengthFactor;
        LengthUnit = await PlatformService.Dialog.UnitSelector(AppResources.Length, Unit.Lengths, LengthUnit);
        UnitsChanged(old / LengthFactor, 1);
    }

    [RelayCommand]
    private async Task ChangeWeightUnits()
    {
        var old = WeightFactor;
        WeightUnit = await PlatformService.Dialog.UnitSelector(AppResources.Weight, Unit.Weights, WeightUnit);
        UnitsChanged(1, old / WeightFactor);
    }

    /// <summary>
    /// A length or weight in the old unit times these ratios gives it in the new unit.
    /// </summary>
    protected virtual void UnitsChanged(double length, double weight) { }

    protected static double? Num(string? text) => AppSettings.Parse(text);

    /// <summary>
    /// A result as text; no number (or division by zero) shows nothing.
    /// </summary>
    protected static string? Show(double? value) => value is double v && double.IsFinite(v) ? AppSettings.Current.Format(v) : null;

    protected static string? Scale(string? text, double factor) => Num(text) is double v ? Show(v * factor) : text;
}
