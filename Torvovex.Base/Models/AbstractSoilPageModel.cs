/*
 * A chain of change handlers turns the inputs into results: the natural and target water give
 * ReduceWater, that and the chosen binder's minimum or maximum reduction give ResultPercent, and
 * that with the soil volume and the shared AppSettings.Current.SoilDensity gives the kg amount,
 * its weight text and the light-signal count. Each property change re-runs only the steps after
 * it, so setting one input updates everything downstream. Any null input makes each result after
 * it null.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// The binder calculator: water to reduce = natural − target water content; binder % = water to
/// reduce ÷ the binder's reduction; binder amount = soil volume × density × binder % ÷ 100; the
/// spreader's light signals = binder amount in kg ÷ kg per signal. The app opens the microwave test.
/// </summary>
public abstract partial class AbstractSoilPageModel : UnitsModel
{
    /// <summary>
    /// The binder amount in kg.
    /// </summary>
    private double? amount;

    [ObservableProperty]
    private BinderData? selectedData;
    [ObservableProperty]
    private int selectedDataIndex;
    [ObservableProperty]
    private double? soilVolume;
    [ObservableProperty]
    private double? currentWater;
    [ObservableProperty]
    private double? targetWater;
    [ObservableProperty]
    private double? reduceWater;
    [ObservableProperty]
    private bool useMinimalReduction = true;
    [ObservableProperty]
    private double? resultPercent;
    [ObservableProperty]
    private string? resultWeight;
    [ObservableProperty]
    private string? lightSignalsEPM;
    [ObservableProperty]
    private string? resultEPM;

    public ObservableCollection<BinderData> BinderData => AppSettings.Current.BinderDatas;

    /// <summary>
    /// An empty binder list leaves SelectedData null, so ResultPercent stays null until a binder is
    /// chosen.
    /// </summary>
    protected AbstractSoilPageModel() => SelectedData = BinderData.FirstOrDefault();

    public abstract Task openMicrowaveTest();

    [RelayCommand]
    private Task OpenMicrowaveTest() => openMicrowaveTest();

    [RelayCommand]
    private async Task ChangeDensity()
    {
        var density = AppSettings.Current.SoilDensity.ToString(CultureInfo.CurrentCulture);
        // Only a positive number is taken; a cancelled prompt or text that is no number leaves the
        // density unchanged.
        if (AppSettings.Parse(await PlatformService.Dialog.Prompt(AppResources.SoilDensity, AppResources.DensityLabel, AppResources.OK,
            keyboard: KeyboardLayout.Numeric, initialValue: density)) is double value && value > 0)
        {
            AppSettings.Current.SoilDensity = value;
            await AppSettings.Current.Save();
            UpdateWeight();
        }
    }

    /// <summary>
    /// Hands the lab protocol template shipped in this library to the platform.
    /// </summary>
    [RelayCommand]
    private async Task OpenPDF()
    {
        using var stream = typeof(AbstractSoilPageModel).Assembly.GetManifestResourceStream("Protokollvorlage.pdf")!;
        await PlatformService.Navigation.OpenFile(stream, "Protokollvorlage.pdf");
    }

    /// <summary>
    /// An index outside the list gives a null binder rather than an exception.
    /// </summary>
    partial void OnSelectedDataIndexChanged(int value) => SelectedData = BinderData.ElementAtOrDefault(value);
    partial void OnSelectedDataChanged(BinderData? value) => UpdatePercent();
    partial void OnCurrentWaterChanged(double? value) => UpdateReduce();
    partial void OnTargetWaterChanged(double? value) => UpdateReduce();
    partial void OnReduceWaterChanged(double? value) => UpdatePercent();
    partial void OnUseMinimalReductionChanged(bool value) => UpdatePercent();
    partial void OnResultPercentChanged(double? value) => UpdateWeight();
    partial void OnSoilVolumeChanged(double? value) => UpdateWeight();
    partial void OnLightSignalsEPMChanged(string? value) => UpdateSignals();

    private void UpdateReduce() => ReduceWater = Round(CurrentWater - TargetWater);

    /// <summary>
    /// E.g. water to reduce 6 and ReductionMin 3 gives 2 %; a reduction of 0 gives an infinite
    /// quotient, which Round turns into null.
    /// </summary>
    private void UpdatePercent() => ResultPercent = Round(ReduceWater / (UseMinimalReduction ? SelectedData?.ReductionMin : SelectedData?.ReductionMax));

    private void UpdateWeight()
    {
        // E.g. 10 m³ with LengthFactor 1, density 1.8 and 2 % gives 10 × 1 × 1.8 × 1000 × 2 / 100
        // = 360 kg.
        amount = SoilVolume * Math.Pow(LengthFactor, 3) * AppSettings.Current.SoilDensity * 1000 * ResultPercent / 100;
        ResultWeight = Show(amount / WeightFactor);
        UpdateSignals();
    }

    /// <summary>
    /// Divides the kg amount kept in the field, not the shown weight text.
    /// </summary>
    private void UpdateSignals() => ResultEPM = Show(amount / Num(LightSignalsEPM));

    protected override void UnitsChanged(double length, double weight)
    {
        // The volume scales with the cube of the length ratio, then the amount is recomputed from
        // it.
        SoilVolume = Round(SoilVolume * Math.Pow(length, 3));
        UpdateWeight();
    }

    /// <summary>
    /// Non-finite values become null.
    /// </summary>
    private static double? Round(double? value) => value is double v && double.IsFinite(v) ? AppSettings.Current.Round(v) : null;
}
