using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// The demand calculator's menu: the four calculators and the data sets in the settings.
/// </summary>
public partial class DemandCalculatorModel
{
    [RelayCommand]
    private Task OpenPavementTiles() => PlatformService.Navigation.GoTo("pavement");

    [RelayCommand]
    private Task OpenBuildingMaterials() => PlatformService.Navigation.GoTo("materials");

    [RelayCommand]
    private Task OpenPalisades() => PlatformService.Navigation.GoTo("palisades");

    [RelayCommand]
    private Task OpenAsphaltCalculator() => PlatformService.Navigation.GoTo("asphalt");

    [RelayCommand]
    private Task OpenDataSettings() => PlatformService.Navigation.GoTo("settings?scrollToDatasets=true");
}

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

/// <summary>
/// The common part of the calculators: the chosen data set, the typed fields (the properties
/// named *TextValue) and the commands that calculate, reset and edit.
/// </summary>
public abstract partial class AbstractDemandModel<T> : UnitsModel where T : DataSet
{
    private bool calculating;

    /// <summary>
    /// The fields the user typed, the latest last; the calculation starts from them.
    /// </summary>
    protected readonly List<string> typed = [];

    [ObservableProperty]
    private T? selectedData;
    [ObservableProperty]
    private int selectedDataIndex = -1;

    protected AbstractDemandModel() => SelectedDataIndex = Items.Count > 0 ? 0 : -1;

    /// <summary>
    /// The data sets of the settings that the picker lists.
    /// </summary>
    protected virtual IList<T> Items => [];

    partial void OnSelectedDataIndexChanged(int value) => SelectedData = value >= 0 && value < Items.Count ? Items[value] : null;

    partial void OnSelectedDataChanged(T? value) => Calculate();

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (!calculating && e.PropertyName!.EndsWith("TextValue"))
        {
            typed.Remove(e.PropertyName);
            typed.Add(e.PropertyName);
        }
    }

    /// <summary>
    /// The latest typed of the named fields, or null.
    /// </summary>
    protected string? Latest(params string[] names) => typed.LastOrDefault(names.Contains);

    [RelayCommand]
    private void Calculate() => Quietly(() => Compute(typed.LastOrDefault()));

    /// <summary>
    /// Fills the fields that follow from the typed ones.
    /// </summary>
    protected abstract void Compute(string? last);

    /// <summary>
    /// Converts the fields' texts to the new units.
    /// </summary>
    protected abstract void Convert(double length, double weight);

    protected override void UnitsChanged(double length, double weight) => Quietly(() => Convert(length, weight));

    [RelayCommand]
    private void Reset()
    {
        Quietly(() =>
        {
            foreach (var property in GetType().GetProperties().Where(p => p.Name.EndsWith("TextValue")))
            {
                property.SetValue(this, null);
            }
        });
        typed.Clear();
    }

    /// <summary>
    /// Runs a change of fields that the user did not type.
    /// </summary>
    private void Quietly(Action action)
    {
        calculating = true;
        try
        {
            action();
        }
        finally
        {
            calculating = false;
        }
    }

    /// <summary>
    /// Edits the chosen data set and keeps the edited copy in its list and the settings.
    /// </summary>
    protected async Task EditSelected()
    {
        var index = SelectedData is null ? -1 : Items.IndexOf(SelectedData);
        if (index >= 0 && await PlatformService.Navigation.EditObject<DataSet>(SelectedData!) is T edited)
        {
            Items[index] = edited;
            await AppSettings.Current.Save();
            SelectedData = edited;
        }
    }
}
