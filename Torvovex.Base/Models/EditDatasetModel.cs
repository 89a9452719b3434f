using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// A row of the list editor.
/// </summary>
public class DataSetDisplay(DataSet data)
{
    public DataSet Data { get; } = data;
    public string Name => Data.Name;
    public string Info => Data.Info;
}

/// <summary>
/// Edits a list of data sets: add, edit, delete, sort by name, save.
/// </summary>
public partial class EditDatasetModel : ObservableObject
{
    // The kind of new entries; an empty list has none, so it falls back to a material.
    private readonly DataSet kind;

    public ObservableCollection<DataSetDisplay> DisplayDataSet { get; }
    public TaskCompletionSource<List<DataSet>?> ActionTask { get; } = new();

    public EditDatasetModel(List<DataSet> data)
    {
        kind = data.Count > 0 ? data[0] : new MaterialData();
        DisplayDataSet = new(data.Select(d => new DataSetDisplay(d)));
    }

    [RelayCommand]
    private async Task DataEdit(DataSetDisplay display)
    {
        var result = await PlatformService.Navigation.EditObject<DataSet>(display.Data);
        var index = DisplayDataSet.IndexOf(display);
        if (result != null && index != -1)
        {
            DisplayDataSet[index] = new DataSetDisplay(result);
        }
    }

    [RelayCommand]
    private void DataRemove(DataSetDisplay display) => DisplayDataSet.Remove(display);

    [RelayCommand]
    private async Task DataAdd()
    {
        var result = await PlatformService.Navigation.EditObject<DataSet>(kind.CreateNew());
        if (result != null)
        {
            DisplayDataSet.Add(new DataSetDisplay(result));
        }
    }

    [RelayCommand]
    private void SortData()
    {
        var sorted = DisplayDataSet.OrderBy(d => d.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        DisplayDataSet.Clear();
        foreach (var item in sorted)
        {
            DisplayDataSet.Add(item);
        }
    }

    [RelayCommand]
    private void Save() => ActionTask.TrySetResult(DisplayDataSet.Select(d => d.Data).ToList());
}
