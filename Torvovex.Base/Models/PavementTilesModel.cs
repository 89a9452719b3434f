/*
 * Connects a paved area, its piece count and its weight through the selected paving's pieces and
 * weight per m². Compute converts the field the user typed last to an area in m² and then rewrites
 * the other fields. Width and length are the fallback when something else was typed last.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// Area, pieces and weight of paving; a typed area, amount or weight gives the others.
/// </summary>
public partial class PavementTilesModel : AbstractDemandModel<PavingData>
{
    [ObservableProperty]
    private string? widthTextValue;
    [ObservableProperty]
    private string? lengthTextValue;
    [ObservableProperty]
    private string? areaTextValue;
    [ObservableProperty]
    private string? countTextValue;
    [ObservableProperty]
    private string? weightTextValue;

    public ObservableCollection<PavingData> PavingData => AppSettings.Current.PavingDatas;

    protected override IList<PavingData> Items => PavingData;

    [RelayCommand]
    private Task EditPavingData() => EditSelected();

    protected override void Compute(string? last)
    {
        // This converts an area in the page's unit squared to m².
        var m2 = LengthFactor * LengthFactor;
        // The area in m².
        var area = last switch
        {
            nameof(AreaTextValue) => Num(AreaTextValue) * m2,
            nameof(CountTextValue) => Num(CountTextValue) / SelectedData?.Pieces,
            nameof(WeightTextValue) => Num(WeightTextValue) * WeightFactor / SelectedData?.Weight,
            _ => Num(WidthTextValue) * Num(LengthTextValue) * m2,
        };
        // The field just typed is never rewritten, so the user's input isn't reformatted while
        // they type.
        if (last != nameof(AreaTextValue)) AreaTextValue = Show(area / m2);
        if (last != nameof(CountTextValue)) CountTextValue = Show(area * SelectedData?.Pieces);
        // 10 m² at 120 kg per m² gives 1200 kg, divided by WeightFactor to reach the page's weight
        // unit.
        if (last != nameof(WeightTextValue)) WeightTextValue = Show(area * SelectedData?.Weight / WeightFactor);
    }

    protected override void Convert(double length, double weight)
    {
        WidthTextValue = Scale(WidthTextValue, length);
        LengthTextValue = Scale(LengthTextValue, length);
        // Areas scale by the square of the length ratio; the count has no unit and stays.
        AreaTextValue = Scale(AreaTextValue, length * length);
        WeightTextValue = Scale(WeightTextValue, weight);
    }
}
