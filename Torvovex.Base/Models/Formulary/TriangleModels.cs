/*
 * Builds triangle formula pages. The general case sets up three sides and three opposite angles
 * (in degrees, as the 180 sums show) and the area. TriangleRules attaches the same rules to each
 * side/angle pair in turn. The acute and obtuse pages share the general set. The right,
 * equilateral and isosceles pages add or replace rules for their special shapes.
 */
using Torvovex.Translation;

namespace Torvovex.Base.Models.Formulary;

/// <summary>
/// Any triangle: sides a, b, c with the angles α, β, γ opposite them, and the area.
/// </summary>
public abstract class TriangleModel : FormularyBaseModel
{
    protected TriangleModel(string title) : base(title) { }

    /// <summary>
    /// s and w must each have three entries, with w[i] the angle opposite s[i]. The index rotation
    /// below makes one loop body serve all three pairs.
    /// </summary>
    protected void TriangleRules(FormularyInput[] s, FormularyInput[] w, FormularyInput A)
    {
        for (int i = 0; i < 3; i++)
        {
            // i = 0 gives (a, b, c, α, β, γ); i = 1 gives (b, c, a, β, γ, α); i = 2 gives (c, a,
            // b, γ, α, β).
            var (si, sj, sk, wi, wj, wk) = (s[i], s[(i + 1) % 3], s[(i + 2) % 3], w[i], w[(i + 1) % 3], w[(i + 2) % 3]);
            // Angle sum, law of cosines, law of sines.
            Rule(wi, () => 180 - wj.V - wk.V, () => Acos((Sq(sj.V) + Sq(sk.V) - Sq(si.V)) / (2 * sj.V * sk.V)));
            // A side comes from the other two sides and its opposite angle, or from one other side
            // and the ratio of the opposite angles' sines.
            Rule(si, () => Sqrt(Sq(sj.V) + Sq(sk.V) - 2 * sj.V * sk.V * Cos(wi.V)),
                () => sj.V * Sin(wi.V) / Sin(wj.V), () => sk.V * Sin(wi.V) / Sin(wk.V));
            // Two sides and an angle opposite one: unique only when that side is the longer one.
            Rule(wi, () => sj.V >= si.V ? Asin(si.V * Sin(wj.V) / sj.V) : double.NaN,
                () => sk.V >= si.V ? Asin(si.V * Sin(wk.V) / sk.V) : double.NaN);
            // The area uses two sides and their included angle. Each pass of the loop adds one
            // such formula, so the area gets three.
            Rule(A, () => sj.V * sk.V * Sin(wi.V) / 2);
            // These two invert the area formula to get one enclosing side from the area, the other
            // side and the angle between them.
            Rule(sj, () => 2 * A.V / (sk.V * Sin(wi.V)));
            Rule(sk, () => 2 * A.V / (sj.V * Sin(wi.V)));
        }
    }

    /// <summary>
    /// Declares the general triangle's inputs and hands them to TriangleRules with the area.
    /// </summary>
    protected void AnyTriangle()
    {
        var a = Length(AppResources.FormularySide, "a");
        var b = Length(AppResources.FormularySide, "b");
        var c = Length(AppResources.FormularySide, "c", "√(a² + b² − 2ab · cos γ)");
        var α = Angle("α");
        var β = Angle("β");
        var γ = Angle("γ", "180° − α − β");
        TriangleRules([a, b, c], [α, β, γ], Area("A", "a · b · sin γ / 2"));
    }
}

public class RightangledModel : TriangleModel
{
    public RightangledModel() : base(AppResources.FormularyRightangled)
    {
        var a = Length(AppResources.FormularyLeg, "a", "c · sin α");
        var b = Length(AppResources.FormularyLeg, "b", "c · cos α");
        var c = Length(AppResources.FormularyHypotenuse, "c", "√(a² + b²)");
        var h = Length(AppResources.Height, "h", "a · b / c");
        var α = Angle("α", "90° − β");
        var β = Angle("β", "90° − α");
        var A = Area("A", "a · b / 2");
        // A constant 90 stands in for γ, opposite c. The angle sum then yields α = 90 − β, and the
        // law of cosines reduces to the Pythagorean relation.
        TriangleRules([a, b, c], [α, β, Const(90)], A);
        // The height on the hypotenuse, for a = 3, b = 4, c = 5: 3 · 4 / 5 = 2.4, and with A = 6
        // also 2 · 6 / 5 = 2.4.
        Rule(h, () => a.V * b.V / c.V, () => 2 * A.V / c.V, () => b.V * Sin(α.V), () => a.V * Sin(β.V));
        Rule(c, () => 2 * A.V / h.V);
        Rule(a, () => h.V / Sin(β.V));
        Rule(b, () => h.V / Sin(α.V));
    }
}

public class AcutetriangleModel : TriangleModel
{
    /// <summary>
    /// Acute and obtuse pages build the identical general triangle; only the title differs.
    /// </summary>
    public AcutetriangleModel() : base(AppResources.FormularyAcutetriangle) => AnyTriangle();
}

public class ObtusetriangleModel : TriangleModel
{
    public ObtusetriangleModel() : base(AppResources.FormularyObtusetriangle) => AnyTriangle();
}

public class EquilateraltriangleModel : FormularyBaseModel
{
    public EquilateraltriangleModel() : base(AppResources.FormularyEquilateraltriangle)
    {
        var a = Length(AppResources.FormularySide, "a");
        var h = Length(AppResources.Height, "h", "a · √3 / 2");
        var A = Area("A", "a² · √3 / 4");
        var U = Perimeter("U", "3 · a");
        // h = √3 gives a = 2; A = √3 and U = 6 lead to the same side.
        Rule(a, () => 2 * h.V / Math.Sqrt(3), () => Sqrt(4 * A.V / Math.Sqrt(3)), () => U.V / 3);
        Rule(h, () => a.V * Math.Sqrt(3) / 2);
        Rule(A, () => Sq(a.V) * Math.Sqrt(3) / 4);
        Rule(U, () => 3 * a.V);
    }
}

public class IsoscelestriangleModel : FormularyBaseModel
{
    public IsoscelestriangleModel() : base(AppResources.FormularyIsoscelestriangle)
    {
        var a = Length(AppResources.FormularyIsoscelesLeg, "a");
        var c = Length(AppResources.FormularyBase, "c");
        var h = Length(AppResources.Height, "h", "√(a² − c²/4)");
        var α = Angle("α", "arccos(c / 2a)");
        var γ = Angle("γ", "180° − 2α");
        var A = Area("A", "c · h / 2");
        var U = Perimeter("U", "2a + c");
        Rule(a, () => Sqrt(Sq(h.V) + Sq(c.V / 2)), () => (U.V - c.V) / 2, () => h.V / Sin(α.V), () => c.V / 2 / Cos(α.V));
        Rule(c, () => 2 * Sqrt(Sq(a.V) - Sq(h.V)), () => U.V - 2 * a.V, () => 2 * A.V / h.V, () => 2 * a.V * Cos(α.V), () => 2 * h.V / Tan(α.V));
        Rule(h, () => Sqrt(Sq(a.V) - Sq(c.V / 2)), () => 2 * A.V / c.V, () => a.V * Sin(α.V), () => c.V / 2 * Tan(α.V));
        // The base angle can also come from the apex angle: γ = 40 gives α = (180 − 40) / 2 = 70.
        Rule(α, () => Acos(c.V / 2 / a.V), () => (180 - γ.V) / 2, () => Atan(2 * h.V / c.V));
        Rule(γ, () => 180 - 2 * α.V);
        Rule(A, () => c.V * h.V / 2);
        Rule(U, () => 2 * a.V + c.V);
    }
}
