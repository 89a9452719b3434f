using Torvovex.Translation;

namespace Torvovex.Base;

/// <summary>
/// A unit of length, weight or angle. Factor is how many base units (m, kg, degree) one unit
/// holds. It is a DataSet so that the item pickers can list it.
/// </summary>
public class Unit : DataSet
{
    public string Symbol { get; }
    public double Factor { get; }

    public Unit(string name, string symbol, double factor)
    {
        Name = name;
        Symbol = symbol;
        Factor = factor;
    }

    public static List<Unit> Lengths { get; } =
    [
        new(AppResources.Unit_Millimeter, "mm", 0.001),
        new(AppResources.Unit_Centimeter, "cm", 0.01),
        new(AppResources.Unit_Decimeter, "dm", 0.1),
        new(AppResources.Unit_Meter, "m", 1),
    ];

    public static List<Unit> Weights { get; } =
    [
        new(AppResources.Unit_Gram, "g", 0.001),
        new(AppResources.Unit_Kilogram, "kg", 1),
        new(AppResources.Unit_Ton, "t", 1000),
    ];

    public static List<Unit> Angles { get; } =
    [
        new(AppResources.Unit_Degree, "°", 1),
        new(AppResources.Unit_Radian, "rad", 180 / Math.PI),
        new(AppResources.Unit_Gon, "gon", 0.9),
    ];

    public string FormatName() => $"{Name} ({Symbol})";

    public double ToBase(double value) => value * Factor;

    public double FromBase(double value) => value / Factor;

    public override string ToString() => Symbol;
}
