using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Base;
using Torvovex.Translation;

namespace Torvovex.Calculator;

/// <summary>
/// The calculator page's model: keys insert at the cursor, = evaluates in the chosen angle unit
/// and rounding, results go into the history (kept through PlatformService.Preference), and the
/// layout values follow the page size. The app subclasses it for the navigation to the history.
/// </summary>
public abstract partial class AbstractCalculatorModel : ObservableObject
{
    private const string PreferenceKey = "SavedCalcs";

    /// <summary>
    /// The angle button's texts, in the order of Unit.Angles.
    /// </summary>
    private static readonly string[] angleNames = ["deg", "rad", "gon"];

    /// <summary>
    /// The decimal places the rounding button steps through, after the settings' places.
    /// </summary>
    private static readonly int[] roundings = [0, 1, 2, 3, 4, 6, 8, 10];

    /// <summary>
    /// Names that a key inserts as a whole, so that back deletes them as a whole.
    /// </summary>
    private static readonly string[] names = ["asin", "acos", "atan", "sin", "cos", "tan", "log", "ln"];

    private readonly Task loading;
    private int angleIndex = AppSettings.Current.AngleUnit;
    private int decimalPlaces = AppSettings.Current.DecimalPlaces;
    private bool inputting;
    // Set while the entry shows a result: a digit or function key then starts a new calculation,
    // an operator key goes on with the result.
    private bool resultShown;

    [ObservableProperty] private string entryText = "";
    [ObservableProperty] private int entryCursorPosition;
    [ObservableProperty] private double entryFontSize = 40;
    [ObservableProperty] private string angleText;
    [ObservableProperty] private string roundText;
    [ObservableProperty] private bool sendResult;
    [ObservableProperty] private bool scCollapsed = true;
    [ObservableProperty] private string orientation = "Portrait";
    [ObservableProperty] private double scFontSize = 18;
    [ObservableProperty] private double bigFontSize = 32;
    [ObservableProperty] private int bigCornerRadius = 24;
    [ObservableProperty] private string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

    /// <summary>
    /// With SendResult, = sets the result here; the page's Show awaits it.
    /// </summary>
    public TaskCompletionSource<double> ActionTask { get; } = new();

    public ObservableCollection<SavedCalc> SavedCalcs { get; } = [];

    protected AbstractCalculatorModel()
    {
        angleText = angleNames[angleIndex];
        roundText = string.Format(AppResources.CalculatorRounding, decimalPlaces);
        loading = LoadCalcs();
    }

    public abstract Task navigateToRecent();

    /// <summary>
    /// Font sizes and the corner radius follow the smaller side of the page.
    /// </summary>
    public void SizeUpdate(double width, double height)
    {
        if (width <= 0 || height <= 0)
            return;
        var side = Math.Min(width, height);
        Orientation = width > height ? "Landscape" : "Portrait";
        EntryFontSize = side / 10;
        BigFontSize = side / 14;
        ScFontSize = side / 24;
        BigCornerRadius = (int)(side / 16);
    }

    public async Task CalcsSave()
    {
        // Saving before the history is loaded would overwrite it.
        await loading;
        await PlatformService.Preference.Set(PreferenceKey, JsonSerializer.Serialize(SavedCalcs.ToList()));
    }

    private async Task LoadCalcs()
    {
        var json = await PlatformService.Preference.Get(PreferenceKey);
        if (string.IsNullOrEmpty(json))
            return;
        foreach (var calc in JsonSerializer.Deserialize<List<SavedCalc>>(json)!)
            SavedCalcs.Add(calc);
    }

    /// <summary>
    /// A change that did not come from the keys (typing, a start input) puts the cursor at the end.
    /// </summary>
    partial void OnEntryTextChanged(string value)
    {
        if (!inputting)
        {
            resultShown = false;
            EntryCursorPosition = value?.Length ?? 0;
        }
    }

    private void SetEntry(string text, int cursor)
    {
        inputting = true;
        EntryText = text;
        inputting = false;
        resultShown = false;
        EntryCursorPosition = cursor;
    }

    /// <summary>
    /// The text to edit, without an error shown by the last =.
    /// </summary>
    private string Input => EntryText == AppResources.CalculatorError ? "" : EntryText ?? "";

    [RelayCommand]
    private void InputChar(string key)
    {
        var text = resultShown && !"+-*/^!%".Contains(key) ? "" : Input;
        var insert = key switch { "." => Separator, "*" => "×", "/" => "÷", _ => key };
        var position = Math.Clamp(EntryCursorPosition, 0, text.Length);
        SetEntry(text.Insert(position, insert), position + insert.Length);
    }

    [RelayCommand]
    private void InputBack()
    {
        var text = Input;
        var position = Math.Clamp(EntryCursorPosition, 0, text.Length);
        var before = text[..position];
        var length = names.FirstOrDefault(name => before.EndsWith(name, StringComparison.Ordinal))?.Length ?? Math.Min(1, position);
        SetEntry(text.Remove(position - length, length), position - length);
    }

    [RelayCommand]
    private void InputClear() => SetEntry("", 0);

    [RelayCommand]
    private void ToggleScCollapsed() => ScCollapsed = !ScCollapsed;

    [RelayCommand]
    private void ChangeAngleUnits()
    {
        angleIndex = (angleIndex + 1) % angleNames.Length;
        AngleText = angleNames[angleIndex];
    }

    [RelayCommand]
    private void ChangeRounding()
    {
        // After the largest choice it starts again at 0.
        decimalPlaces = roundings.FirstOrDefault(places => places > decimalPlaces);
        RoundText = string.Format(AppResources.CalculatorRounding, decimalPlaces);
    }

    /// <summary>
    /// Evaluates the entry: a good result replaces it, goes into the history and, with
    /// SendResult, back to the caller; a wrong expression shows the error text instead.
    /// </summary>
    [RelayCommand]
    private async Task Calculate()
    {
        var calculation = Input;
        if (string.IsNullOrWhiteSpace(calculation))
            return;
        double value;
        try
        {
            value = Math.Round(Evaluator.Evaluate(calculation, Unit.Angles[angleIndex].Factor, Separator),
                decimalPlaces, MidpointRounding.AwayFromZero) + 0d; // + 0 turns -0 into 0
        }
        catch (FormatException)
        {
            SetEntry(AppResources.CalculatorError, AppResources.CalculatorError.Length);
            return;
        }
        var result = value.ToString(CultureInfo.CurrentCulture);
        SavedCalcs.Insert(0, new SavedCalc { Calculation = calculation, Result = result, AngleName = AngleText });
        SetEntry(result, result.Length);
        resultShown = true;
        await CalcsSave();
        if (SendResult)
            ActionTask.TrySetResult(value);
    }

    [RelayCommand]
    private async Task OpenRecent() => await navigateToRecent();

    /// <summary>
    /// Puts the entry's calculation and angle unit back and returns to the calculator.
    /// </summary>
    [RelayCommand]
    private async Task CalcsOpen(SavedCalc calc)
    {
        angleIndex = Math.Max(0, Array.IndexOf(angleNames, calc.AngleName));
        AngleText = angleNames[angleIndex];
        SetEntry(calc.Calculation, calc.Calculation.Length);
        await PlatformService.Navigation.GoBack();
    }

    [RelayCommand]
    private async Task CalcsRemove(SavedCalc calc)
    {
        SavedCalcs.Remove(calc);
        await CalcsSave();
    }

    [RelayCommand]
    private async Task CalcsRemoveAll()
    {
        SavedCalcs.Clear();
        await CalcsSave();
    }
}
