using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// Volume and weight of a material chosen from the material dialog; the app supplies the
/// dialogs. A typed volume or weight gives the other.
/// </summary>
public abstract partial class AbstractBuildingMaterialsModel : AbstractDemandModel<MaterialData>
{
    [ObservableProperty]
    private string? widthTextValue;
    [ObservableProperty]
    private string? lengthTextValue;
    [ObservableProperty]
    private string? depthTextValue;
    [ObservableProperty]
    private string? volumeTextValue;
    [ObservableProperty]
    private string? weightTextValue;

    /// <summary>
    /// Edits a copy of the material for this calculation only; null when cancelled.
    /// </summary>
    public abstract Task<DataSet?> editData(DataSet? data);

    /// <summary>
    /// Lets the user choose a material; null when cancelled.
    /// </summary>
    public abstract Task<MaterialData?> openSelectMaterial(MaterialData? selected);

    [RelayCommand]
    private async Task SelectMaterial()
    {
        if (await openSelectMaterial(SelectedData) is MaterialData material) SelectedData = material;
    }

    [RelayCommand]
    private async Task EditMaterialData()
    {
        if (SelectedData != null && await editData(SelectedData) is MaterialData material) SelectedData = material;
    }

    protected override void Compute(string? last)
    {
        var m3 = Math.Pow(LengthFactor, 3);
        // The volume in m³; densities are t/m³.
        var volume = last switch
        {
            nameof(VolumeTextValue) => Num(VolumeTextValue) * m3,
            nameof(WeightTextValue) => Num(WeightTextValue) * WeightFactor / 1000 / SelectedData?.Density,
            _ => Num(WidthTextValue) * Num(LengthTextValue) * Num(DepthTextValue) * m3,
        };
        if (last != nameof(VolumeTextValue)) VolumeTextValue = Show(volume / m3);
        if (last != nameof(WeightTextValue)) WeightTextValue = Show(volume * SelectedData?.Density * 1000 / WeightFactor);
    }

    protected override void Convert(double length, double weight)
    {
        WidthTextValue = Scale(WidthTextValue, length);
        LengthTextValue = Scale(LengthTextValue, length);
        DepthTextValue = Scale(DepthTextValue, length);
        VolumeTextValue = Scale(VolumeTextValue, Math.Pow(length, 3));
        WeightTextValue = Scale(WeightTextValue, weight);
    }
}
