/*
 * Declares two formula pages, a right triangle's three sides and a slope, as named inputs with
 * display formulas. Each Rule call gives one quantity one or more formulas in the others. Every
 * lambda reads only other inputs, so any two known values can fill the rest.
 */
using Torvovex.Translation;

namespace Torvovex.Base.Models.Formulary;

public class PythagorasModel : FormularyBaseModel
{
    public PythagorasModel() : base(AppResources.FormularyPythagorean)
    {
        var a = Length(AppResources.FormularyLeg, "a");
        var b = Length(AppResources.FormularyLeg, "b");
        var c = Length(AppResources.FormularyHypotenuse, "c", "√(a² + b²)");
        Rule(c, () => Sqrt(Sq(a.V) + Sq(b.V)));
        // Gives a leg from the hypotenuse and the other leg; a real result needs c longer than b.
        Rule(a, () => Sqrt(Sq(c.V) - Sq(b.V)));
        Rule(b, () => Sqrt(Sq(c.V) - Sq(a.V)));
    }
}

public class GradientModel : FormularyBaseModel
{
    public GradientModel() : base(AppResources.FormularyGradient)
    {
        var h = Length(AppResources.FormularyHeightDifference, "h");
        var l = Length(AppResources.Length, "l");
        var s = Length(AppResources.FormularySlopeLength, "s", "√(h² + l²)");
        var p = Add(AppResources.FormularyGradientPercent, "p", Dimension.Percent, "100 · h / l");
        var α = Angle("α", "arctan(h / l)");
        // With h = 2 and l = 40, the first formula gives p = 100 · 2 / 40 = 5; the second gets p
        // from the angle instead.
        Rule(p, () => 100 * h.V / l.V, () => 100 * Tan(α.V));
        Rule(α, () => Atan(h.V / l.V), () => Atan(p.V / 100), () => Asin(h.V / s.V));
        Rule(h, () => l.V * p.V / 100, () => Sqrt(Sq(s.V) - Sq(l.V)), () => s.V * Sin(α.V));
        Rule(l, () => 100 * h.V / p.V, () => Sqrt(Sq(s.V) - Sq(h.V)), () => s.V * Cos(α.V));
        Rule(s, () => Sqrt(Sq(h.V) + Sq(l.V)), () => h.V / Sin(α.V), () => l.V / Cos(α.V));
    }
}
