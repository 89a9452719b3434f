/*
 * Computes an asphalt demand from area, depth and the chosen data set's density, or solves area or
 * depth back from a demand. The base class records each TextValue field the user types, latest
 * last. Compute fills the one field that is not among the two latest typed. Convert rescales the
 * shown texts when the units change.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// Asphalt demand = area × depth × density; the field not among the two latest typed follows
/// from them.
/// </summary>
public partial class AsphaltCalculatorModel : AbstractDemandModel<MaterialData>
{
    [ObservableProperty]
    private string? areaTextValue;
    [ObservableProperty]
    private string? depthTextValue;
    [ObservableProperty]
    private string? demandTextValue;

    public ObservableCollection<MaterialData> AsphaltData => AppSettings.Current.AsphaltDatas;

    protected override IList<MaterialData> Items => AsphaltData;

    [RelayCommand]
    private Task EditAsphaltData() => EditSelected();

    protected override void Compute(string? last)
    {
        string[] fields = [nameof(AreaTextValue), nameof(DepthTextValue), nameof(DemandTextValue)];
        // The two latest typed of these fields are kept, and the first remaining one is filled.
        // For example, typed [Area, Depth, Demand] fills Area. Typed [Depth] alone or nothing
        // typed also fills Area, because Area comes first.
        var target = fields.Except(typed.Where(fields.Contains).TakeLast(2)).First();
        // m², m and t; densities are t/m³.
        var m2 = LengthFactor * LengthFactor;
        var area = Num(AreaTextValue) * m2;
        var depth = Num(DepthTextValue) * LengthFactor;
        var demand = Num(DemandTextValue) * WeightFactor / 1000;
        // With no data set chosen, density is null, so every result passed to Show is null as
        // well.
        var density = SelectedData?.Density;
        switch (target)
        {
            case nameof(AreaTextValue):
                AreaTextValue = Show(demand / (depth * density) / m2);
                break;
            case nameof(DepthTextValue):
                DepthTextValue = Show(demand / (area * density) / LengthFactor);
                break;
            default:
                // For example, 100 m² × 0.04 m × 2.4 t/m³ = 9.6 t, which × 1000 / WeightFactor
                // then turns back into the shown weight unit, the reverse of how the demand was
                // read.
                DemandTextValue = Show(area * depth * density * 1000 / WeightFactor);
                break;
        }
    }

    protected override void Convert(double length, double weight)
    {
        // An area follows the length factor squared; for example, a factor of 10 scales an area
        // text by 100.
        AreaTextValue = Scale(AreaTextValue, length * length);
        DepthTextValue = Scale(DepthTextValue, length);
        DemandTextValue = Scale(DemandTextValue, weight);
    }
}
