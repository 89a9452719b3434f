/*
 * Works out a palisade's volume from width, length and depth, or takes a typed volume. It then
 * converts between a count of pieces and their total weight, using the density of the material
 * chosen from the settings list. Compute picks its direction from which fields were edited latest.
 * Convert rescales the stored texts when the page's units change.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// Volume of one palisade and the weight of an amount of them.
/// </summary>
public partial class PalisadesModel : AbstractDemandModel<MaterialData>
{
    [ObservableProperty]
    private string? widthTextValue;
    [ObservableProperty]
    private string? lengthTextValue;
    [ObservableProperty]
    private string? depthTextValue;
    /// <summary>
    /// The volume of one palisade.
    /// </summary>
    [ObservableProperty]
    private string? volumeTextValue;
    [ObservableProperty]
    private string? countTextValue;
    [ObservableProperty]
    private string? weightTextValue;

    /// <summary>
    /// This is the settings' own collection, so edits made in the settings show here too.
    /// </summary>
    public ObservableCollection<MaterialData> PalisadeData => AppSettings.Current.PalisadeDatas;

    protected override IList<MaterialData> Items => PalisadeData;

    [RelayCommand]
    private Task EditPalisadeData() => EditSelected();

    protected override void Compute(string? last)
    {
        // Cubing metres per length unit converts a volume in the page unit to m³.
        var m3 = Math.Pow(LengthFactor, 3);
        var fromVolume = Latest(nameof(VolumeTextValue), nameof(WidthTextValue), nameof(LengthTextValue), nameof(DepthTextValue)) == nameof(VolumeTextValue);
        // If any dimension is empty, Num yields null and the volume stays null.
        var volume = fromVolume ? Num(VolumeTextValue) * m3 : Num(WidthTextValue) * Num(LengthTextValue) * Num(DepthTextValue) * m3;
        // A computed volume is written back in the page's unit; a typed volume is left as entered.
        if (!fromVolume) VolumeTextValue = Show(volume / m3);
        // One palisade in the weight unit.
        var piece = volume * SelectedData?.Density * 1000 / WeightFactor;
        // Whichever of count and weight was edited latest is kept; the other is derived from it.
        if (Latest(nameof(CountTextValue), nameof(WeightTextValue)) == nameof(WeightTextValue)) CountTextValue = Show(Num(WeightTextValue) / piece);
        else WeightTextValue = Show(piece * Num(CountTextValue));
    }

    protected override void Convert(double length, double weight)
    {
        WidthTextValue = Scale(WidthTextValue, length);
        LengthTextValue = Scale(LengthTextValue, length);
        DepthTextValue = Scale(DepthTextValue, length);
        // Volume texts scale by the length ratio cubed, and weight by the weight ratio; the count
        // has no unit and stays.
        VolumeTextValue = Scale(VolumeTextValue, Math.Pow(length, 3));
        WeightTextValue = Scale(WeightTextValue, weight);
    }
}
