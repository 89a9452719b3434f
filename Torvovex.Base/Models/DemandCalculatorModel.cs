using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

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
