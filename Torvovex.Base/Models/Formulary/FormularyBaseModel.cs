using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models.Formulary;

/// <summary>
/// What an input holds: a length, an area, a volume, an angle in degrees or a percentage.
/// </summary>
public enum Dimension { Length, Area, Volume, Angle, Percent }

/// <summary>
/// One value of a formula page. V is the number the rules work with, NaN while unknown.
/// </summary>
public partial class FormularyInput : ObservableObject
{
    [ObservableProperty] private string placeholder = "";
    [ObservableProperty] private string? formula;
    [ObservableProperty] private string unit = "";
    [ObservableProperty] private bool fix;
    [ObservableProperty] private string? text;
    [ObservableProperty] private bool need;

    public Dimension Dimension { get; set; }
    public double V { get; set; } = double.NaN;

    /// <summary>
    /// The text last written for a computed value; a different text means the user typed it.
    /// </summary>
    internal string? Shown { get; set; }
}

/// <summary>
/// A formula page: up to seven inputs and rules "target = f(...)". Calculating keeps the typed
/// values (Fix) and applies the rules again and again until no rule finds a new value. A rule
/// reads unknown values as NaN, so it yields NaN (and is skipped) until its inputs are known;
/// results that are not positive and finite (values that don't fit) are skipped as well.
/// All lengths share one unit, so the formulas need no conversion.
/// </summary>
public abstract partial class FormularyBaseModel : UnitsModel
{
    /// <summary>
    /// Seven slots, so that the page's unused fields bind to a hidden input rather than to null.
    /// </summary>
    private readonly FormularyInput[] slots = [new(), new(), new(), new(), new(), new(), new()];
    private readonly List<FormularyInput> inputs = [];
    private readonly List<(FormularyInput Target, Func<double> Formula)> rules = [];

    public string Title { get; }
    public FormularyInput Input1 => slots[0];
    public FormularyInput Input2 => slots[1];
    public FormularyInput Input3 => slots[2];
    public FormularyInput Input4 => slots[3];
    public FormularyInput Input5 => slots[4];
    public FormularyInput Input6 => slots[5];
    public FormularyInput Input7 => slots[6];

    protected FormularyBaseModel(string title) => Title = title;

    /// <summary>
    /// Adds the next input, labelled e.g. "Seite a" with its formula shown beside it.
    /// </summary>
    protected FormularyInput Add(string name, string symbol, Dimension dimension, string? formula = null)
    {
        var input = slots[inputs.Count];
        (input.Placeholder, input.Dimension, input.Formula, input.Need) = ($"{name} {symbol}", dimension, formula, true);
        inputs.Add(input);
        SetUnit(input);
        return input;
    }

    protected FormularyInput Length(string name, string symbol, string? formula = null) => Add(name, symbol, Dimension.Length, formula);
    protected FormularyInput Area(string symbol, string? formula = null) => Add(AppResources.Area, symbol, Dimension.Area, formula);
    protected FormularyInput Volume(string symbol, string? formula = null) => Add(AppResources.Volume, symbol, Dimension.Volume, formula);
    protected FormularyInput Angle(string symbol, string? formula = null) => Add(AppResources.Angle, symbol, Dimension.Angle, formula);
    protected FormularyInput Perimeter(string symbol = "U", string? formula = null) => Add(AppResources.FormularyPerimeter, symbol, Dimension.Length, formula);

    /// <summary>
    /// A value that is not shown and always known, e.g. the right angle of a right triangle.
    /// </summary>
    protected static FormularyInput Const(double value) => new() { V = value };

    protected void Rule(FormularyInput target, params Func<double>[] formulas)
    {
        foreach (var formula in formulas) rules.Add((target, formula));
    }

    protected const double PI = Math.PI;
    protected static double Sq(double x) => x * x;
    protected static double Sqrt(double x) => Math.Sqrt(x);
    protected static double Sin(double degree) => Math.Sin(degree * Math.PI / 180);
    protected static double Cos(double degree) => Math.Cos(degree * Math.PI / 180);
    protected static double Tan(double degree) => Math.Tan(degree * Math.PI / 180);
    protected static double Asin(double x) => Math.Asin(x) * 180 / Math.PI;
    protected static double Acos(double x) => Math.Acos(x) * 180 / Math.PI;
    protected static double Atan(double x) => Math.Atan(x) * 180 / Math.PI;
    protected static double Rad(double degree) => degree * Math.PI / 180;

    [RelayCommand]
    private void Calculate()
    {
        foreach (var input in inputs)
        {
            var value = AppSettings.Parse(input.Text);
            input.Fix = value != null && (input.Fix || input.Text != input.Shown);
            input.V = input.Fix ? value!.Value : double.NaN;
        }
        for (bool found = true; found;)
        {
            found = false;
            foreach (var (target, formula) in rules)
            {
                if (!double.IsNaN(target.V)) continue;
                var value = formula();
                if (double.IsFinite(value) && value > 0)
                {
                    target.V = value;
                    found = true;
                }
            }
        }
        foreach (var input in inputs.Where(x => !x.Fix))
        {
            input.Text = input.Shown = double.IsNaN(input.V) ? null : AppSettings.Current.Format(input.V);
        }
    }

    [RelayCommand]
    private void Reset()
    {
        foreach (var input in inputs)
        {
            input.Text = input.Shown = null;
            input.Fix = false;
            input.V = double.NaN;
        }
    }

    /// <summary>
    /// Another length unit keeps the numbers and shows the new unit.
    /// </summary>
    protected override void UnitsChanged(double length, double weight) => inputs.ForEach(SetUnit);

    private void SetUnit(FormularyInput input) => input.Unit = input.Dimension switch
    {
        Dimension.Length => CurrentLengthUnit,
        Dimension.Area => CurrentLengthUnit + "²",
        Dimension.Volume => CurrentLengthUnit + "³",
        Dimension.Angle => "°",
        _ => "%",
    };
}
