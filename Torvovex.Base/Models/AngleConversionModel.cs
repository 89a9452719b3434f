using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// Converts an angle between degree, radian, gon and degrees-minutes-seconds whenever an input
/// or a unit changes.
/// </summary>
public partial class AngleConversionModel : ObservableObject
{
    /// <summary>
    /// Degrees, minutes and seconds, written in the three DMS fields.
    /// </summary>
    private static readonly Unit Dms = new(AppResources.Unit_DMS, "° ' ''", 1);

    public List<DataSet> AngleUnits { get; } = [.. Unit.Angles, Dms];

    [ObservableProperty] private int selectedInputIndex;
    [ObservableProperty] private int selectedOutputIndex;
    [ObservableProperty] private Unit selectedInputAngle;
    [ObservableProperty] private Unit selectedOutputAngle;
    [ObservableProperty] private bool useArcInput;
    [ObservableProperty] private bool useArcOutput;
    [ObservableProperty] private string? inputTextValue;
    [ObservableProperty] private string? outputTextValue;
    [ObservableProperty] private string? inputDegreeText;
    [ObservableProperty] private string? inputMinuteText;
    [ObservableProperty] private string? inputSecondText;
    [ObservableProperty] private string? outputDegreeText;
    [ObservableProperty] private string? outputMinuteText;
    [ObservableProperty] private string? outputSecondText;
    [ObservableProperty] private string? formulaText;

    /// <summary>
    /// After a swap the input shows the rounded former result; until it is edited, the exact
    /// angle behind it is converted, so swapping twice gives the first input back.
    /// </summary>
    private (string Texts, double Degrees)? swapped;
    private double? angle;
    private string InputTexts => string.Join("|", InputTextValue, InputDegreeText, InputMinuteText, InputSecondText, SelectedInputIndex);

    public AngleConversionModel()
    {
        selectedInputIndex = AppSettings.Current.AngleUnit;
        selectedOutputIndex = (selectedInputIndex + 1) % Unit.Angles.Count;
        selectedInputAngle = selectedOutputAngle = Dms;
        Convert();
    }

    partial void OnSelectedInputIndexChanged(int value) => Convert();
    partial void OnSelectedOutputIndexChanged(int value) => Convert();
    partial void OnInputTextValueChanged(string? value) => Convert();
    partial void OnInputDegreeTextChanged(string? value) => Convert();
    partial void OnInputMinuteTextChanged(string? value) => Convert();
    partial void OnInputSecondTextChanged(string? value) => Convert();

    /// <summary>
    /// Swaps the units and takes the result as the new input, so it converts back.
    /// </summary>
    [RelayCommand]
    private void SwapInputOutput()
    {
        var (text, degree, minute, second, degrees) = (OutputTextValue, OutputDegreeText, OutputMinuteText, OutputSecondText, angle);
        (SelectedInputIndex, SelectedOutputIndex) = (SelectedOutputIndex, SelectedInputIndex);
        (InputTextValue, InputDegreeText, InputMinuteText, InputSecondText) = (text, degree, minute, second);
        swapped = degrees is double d ? (InputTexts, d) : null;
        Convert();
    }

    private void Convert()
    {
        SelectedInputAngle = (Unit)AngleUnits[SelectedInputIndex];
        SelectedOutputAngle = (Unit)AngleUnits[SelectedOutputIndex];
        UseArcInput = SelectedInputAngle == Dms;
        UseArcOutput = SelectedOutputAngle == Dms;
        FormulaText = Formula(SelectedInputAngle, SelectedOutputAngle);

        var degrees = angle = swapped is var (texts, exact) && texts == InputTexts ? exact : Degrees();

        OutputTextValue = degrees is double d && !UseArcOutput ? AppSettings.Current.Format(SelectedOutputAngle.FromBase(d)) : null;
        if (degrees is double total && UseArcOutput)
        {
            // Whole seconds rounded to the set places; a rounded-up 60'' carries into the minutes.
            var seconds = AppSettings.Current.Round(Math.Abs(total) * 3600);
            var whole = Math.Floor(seconds / 60);
            var sign = total < 0 ? "-" : "";
            OutputDegreeText = sign + Math.Floor(whole / 60);
            OutputMinuteText = (whole % 60).ToString();
            OutputSecondText = AppSettings.Current.Format(seconds - whole * 60);
        }
        else
        {
            OutputDegreeText = OutputMinuteText = OutputSecondText = null;
        }
    }

    /// <summary>
    /// The typed angle in degrees, null while nothing is typed. Minutes and seconds take the sign of the degrees.
    /// </summary>
    private double? Degrees()
    {
        if (!UseArcInput)
            return AppSettings.Parse(InputTextValue) is double value ? SelectedInputAngle.ToBase(value) : null;
        if ((InputDegreeText + InputMinuteText + InputSecondText).Length == 0)
            return null;
        var degrees = AppSettings.Parse(InputDegreeText) ?? 0;
        var rest = (AppSettings.Parse(InputMinuteText) ?? 0) / 60 + (AppSettings.Parse(InputSecondText) ?? 0) / 3600;
        return double.IsNegative(degrees) ? degrees - rest : degrees + rest;
    }

    /// <summary>
    /// E.g. "gon = ° · 400 / 360"; DMS counts as degrees written G + M/60 + S/3600.
    /// </summary>
    private static string Formula(Unit input, Unit output)
    {
        var factor = Full(input) == Full(output) ? "" : $" · {Full(output)} / {Full(input)}";
        var source = input != Dms ? input.Symbol : factor == "" ? "G + M/60 + S/3600" : "(G + M/60 + S/3600)";
        return $"{(output == Dms ? "G° M' S''" : output.Symbol)} = {source}{factor}";
    }

    /// <summary>
    /// The full circle in the unit, as the formula shows it.
    /// </summary>
    private static string Full(Unit unit) => unit.Symbol switch { "rad" => "2π", "gon" => "400", _ => "360" };
}
