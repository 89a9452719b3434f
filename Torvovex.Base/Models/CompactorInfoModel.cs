/*
 * Lists attachment compactors with their plates and turns an uncompacted filling height into
 * compacted layer heights for gravel, debris and clay. Choosing a compactor lists its plates and
 * selects the first one. Choosing a plate sets the slider range, clamps the filling into it and
 * recomputes. Moving the slider or typing a height updates the filling, and the three heights
 * follow from fixed factors.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// An attachment compactor with the plates it can carry.
/// </summary>
public class CompactorData : DataSet
{
    public PlateData[] Plates { get; }

    public CompactorData(string name, params PlateData[] plates)
    {
        Name = name;
        Plates = plates;
    }
}

/// <summary>
/// A compactor plate: its width and the uncompacted filling heights it compacts, all in m.
/// </summary>
public class PlateData : DataSet
{
    public double Width { get; }
    public double FillingMin { get; }
    public double FillingMax { get; }

    public PlateData(double width, double fillingMin, double fillingMax)
    {
        // The name shows the width in the current culture, e.g. "0.4 m" or "0,4 m".
        Name = $"{width.ToString(CultureInfo.CurrentCulture)} m";
        Width = width;
        FillingMin = fillingMin;
        FillingMax = fillingMax;
    }
}

/// <summary>
/// A compactor, its plate and the uncompacted filling height, with the compacted layer heights
/// for gravel, debris and clay.
/// </summary>
public partial class CompactorInfoModel : ObservableObject
{
    // Compacted height per uncompacted height.
    private const double GravelFactor = 0.9, DebrisFactor = 0.8, ClayFactor = 0.7;

    /// <summary>
    /// Only the AV 500 entry carries more than one plate, so it is the one case in this table where
    /// the plate picker shows.
    /// </summary>
    public static CompactorData[] Compactors { get; } =
    [
        new("Anbauverdichter AV 250", new PlateData(0.25, 0.1, 0.3)),
        new("Anbauverdichter AV 500", new PlateData(0.4, 0.1, 0.5), new PlateData(0.5, 0.1, 0.45), new PlateData(0.6, 0.1, 0.4)),
        new("Anbauverdichter AV 800", new PlateData(0.8, 0.15, 0.6)),
    ];

    public CompactorData[] CurrentCompactors => Compactors;

    [ObservableProperty]
    private CompactorData? selectedCompactor;
    [ObservableProperty]
    private PlateData[] currentPlates = [];
    [ObservableProperty]
    private PlateData? selectedPlate;
    [ObservableProperty]
    private bool showPlates;
    [ObservableProperty]
    private bool canChangeFilling;
    [ObservableProperty]
    private string? plateWidth;
    [ObservableProperty]
    private string? plateFillingText;
    [ObservableProperty]
    private string? plateFillingInfo;
    [ObservableProperty]
    private double sliderMin;
    [ObservableProperty]
    private double sliderMax = 1;
    [ObservableProperty]
    private double plateFillingValue;
    [ObservableProperty]
    private string? gravelFillText;
    [ObservableProperty]
    private string? debrisFillText;
    [ObservableProperty]
    private string? clayFillText;

    /// <summary>
    /// Setting the first compactor runs OnSelectedCompactorChanged, which selects its first plate
    /// and so fills the range and heights at construction.
    /// </summary>
    public CompactorInfoModel() => SelectedCompactor = Compactors[0];

    [RelayCommand]
    private Task OpenProducts() => PlatformService.Navigation.OpenExternal(AppSettings.ProductsURL);

    partial void OnSelectedCompactorChanged(CompactorData? value)
    {
        CurrentPlates = value?.Plates ?? [];
        ShowPlates = CurrentPlates.Length > 1;
        // A compactor without plates gives null here, which disables the filling and clears the
        // width.
        SelectedPlate = CurrentPlates.FirstOrDefault();
    }

    partial void OnSelectedPlateChanged(PlateData? value)
    {
        CanChangeFilling = value != null;
        PlateWidth = value is null ? null : Format(value.Width);
        if (value is null) return;
        SliderMax = value.FillingMax;
        SliderMin = value.FillingMin;
        PlateFillingInfo = string.Format(AppResources.Template_PlateFilling, Format(value.FillingMin), Format(value.FillingMax));
        // The filling starts at 0, so the first plate clamps it, e.g. to 0.1 for a range of 0.1 to
        // 0.5.
        PlateFillingValue = Math.Clamp(PlateFillingValue, value.FillingMin, value.FillingMax);
        // Called directly because an unchanged value raises no change. Without it, heights cleared
        // by an unreadable text would stay empty after choosing another plate.
        OnPlateFillingValueChanged(PlateFillingValue);
    }

    partial void OnPlateFillingValueChanged(double value)
    {
        // Writing the text re-enters OnPlateFillingTextChanged, which parses it back and calls
        // this method again. That ends once the written text no longer changes.
        PlateFillingText = Format(value);
        // For example, a filling of 0.4 m gives gravel 0.36, debris 0.32 and clay 0.28.
        GravelFillText = Format(value * GravelFactor);
        DebrisFillText = Format(value * DebrisFactor);
        ClayFillText = Format(value * ClayFactor);
    }

    /// <summary>
    /// A typed height goes to the slider, kept within the plate's limits; no number clears the heights.
    /// </summary>
    partial void OnPlateFillingTextChanged(string? value)
    {
        if (AppSettings.Parse(value) is not double height)
        {
            // The typed text stays as it is; only the results are cleared.
            GravelFillText = DebrisFillText = ClayFillText = null;
        }
        else
        {
            // A typed 0.7 on a plate of 0.1 to 0.5 becomes 0.5, and the value's change handler
            // then rewrites the text to the clamped height.
            PlateFillingValue = Math.Clamp(height, SliderMin, SliderMax);
            OnPlateFillingValueChanged(PlateFillingValue);
        }
    }

    private static string Format(double value) => AppSettings.Current.Format(value);
}
