/*
 * Defines four circle-based figures as formula pages on the formulary base. Angles are typed in
 * degrees. Rad turns them into radians for arc and area, and Sin, Cos and Asin take and give
 * degrees. Each Rule lists alternative formulas for one value, tried until one yields a positive
 * finite number.
 */
using Torvovex.Translation;

namespace Torvovex.Base.Models.Formulary;

public class CircleModel : FormularyBaseModel
{
    public CircleModel() : base(AppResources.FormularyCircle)
    {
        var r = Length(AppResources.FormularyRadius, "r");
        var d = Length(AppResources.FormularyDiameter, "d", "2 · r");
        var A = Area("A", "π · r²");
        var U = Perimeter("U", "2 · π · r");
        // For example, U = 2π gives r = 1, then d = 2 and A = π.
        Rule(r, () => d.V / 2, () => Sqrt(A.V / PI), () => U.V / (2 * PI));
        Rule(d, () => 2 * r.V);
        Rule(A, () => PI * Sq(r.V));
        Rule(U, () => 2 * PI * r.V);
    }
}

public class CircleSectionModel : FormularyBaseModel
{
    public CircleSectionModel() : base(AppResources.FormularyCircleSection)
    {
        var r = Length(AppResources.FormularyRadius, "r");
        var α = Angle("α");
        var b = Length(AppResources.FormularyArc, "b", "π · r · α / 180°");
        var s = Length(AppResources.FormularyChord, "s", "2r · sin(α/2)");
        var A = Area("A", "b · r / 2");
        // From b = r·α̂ and A = b·r/2. For example, r = 2 and α = 90 give b = π, s ≈ 2.83 and A =
        // π.
        Rule(r, () => b.V / Rad(α.V), () => 2 * A.V / b.V, () => Sqrt(2 * A.V / Rad(α.V)), () => s.V / 2 / Sin(α.V / 2));
        // Asin gives at most 90°, so an angle found from the chord is at most 180°.
        Rule(α, () => b.V / r.V * 180 / PI, () => 2 * A.V / Sq(r.V) * 180 / PI, () => 2 * Asin(s.V / 2 / r.V));
        Rule(b, () => Rad(α.V) * r.V, () => 2 * A.V / r.V);
        Rule(s, () => 2 * r.V * Sin(α.V / 2));
        Rule(A, () => b.V * r.V / 2);
    }
}

public class CircleSegmentModel : FormularyBaseModel
{
    public CircleSegmentModel() : base(AppResources.FormularyCircleSegment)
    {
        var r = Length(AppResources.FormularyRadius, "r");
        var α = Angle("α");
        var s = Length(AppResources.FormularyChord, "s", "2r · sin(α/2)");
        var h = Length(AppResources.Height, "h", "r · (1 − cos(α/2))");
        var b = Length(AppResources.FormularyArc, "b", "π · r · α / 180°");
        var A = Area("A", "r² / 2 · (α̂ − sin α)");
        // The first formula follows from the chord theorem (s/2)² = h·(2r − h). For example, s = 4
        // and h = 2 give 16/16 + 1 = 2.
        Rule(r, () => Sq(s.V) / (8 * h.V) + h.V / 2, () => b.V / Rad(α.V), () => s.V / 2 / Sin(α.V / 2),
            () => h.V / (1 - Cos(α.V / 2)), () => Sqrt(2 * A.V / (Rad(α.V) - Sin(α.V))));
        // Below 180° the segment is the smaller part, so h ≤ r.
        Rule(α, () => b.V / r.V * 180 / PI, () => 2 * Asin(s.V / 2 / r.V), () => 2 * Acos(1 - h.V / r.V));
        // The chord and height rules take the radius and angle; they are the reverse of the first
        // two radius formulas.
        Rule(s, () => 2 * r.V * Sin(α.V / 2));
        Rule(h, () => r.V * (1 - Cos(α.V / 2)));
        Rule(b, () => Rad(α.V) * r.V);
        // The area is the sector r²/2 · α̂ less the triangle r²/2 · sin α.
        Rule(A, () => Sq(r.V) / 2 * (Rad(α.V) - Sin(α.V)));
    }
}

public class EllipseModel : FormularyBaseModel
{
    public EllipseModel() : base(AppResources.FormularyEllipse)
    {
        var a = Length(AppResources.FormularySemiAxis, "a");
        var b = Length(AppResources.FormularySemiAxis, "b");
        var A = Area("A", "π · a · b");
        // Ramanujan's approximation; the exact perimeter has no closed form.
        var U = Perimeter("U", "≈ π · (3(a + b) − √((3a + b)(a + 3b)))");
        // No rule reads U, so a typed perimeter alone never leads to a or b.
        Rule(a, () => A.V / (PI * b.V));
        Rule(b, () => A.V / (PI * a.V));
        Rule(A, () => PI * a.V * b.V);
        // For a = b = 1 this gives π · (6 − 4) = 2π, the circle's exact perimeter.
        Rule(U, () => PI * (3 * (a.V + b.V) - Sqrt((3 * a.V + b.V) * (a.V + 3 * b.V))));
    }
}
