namespace Torvovex.Calculator;

/// <summary>
/// One entry of the calculator's history: the expression as typed, its rounded result as shown,
/// and the angle unit it was calculated in.
/// </summary>
public class SavedCalc
{
    public string Calculation { get; set; } = "";
    public string Result { get; set; } = "";
    public string AngleName { get; set; } = "";
}
