/*
 * Sets out four quadrilaterals: square, rectangle, parallelogram and rhombus. Each constructor
 * declares its sides, heights, angles, area and perimeter with a display formula, then gives every
 * target a Rule. Each lambda in a Rule is another way to reach that target from a different set of
 * inputs. This lets the user start from whichever values they know.
 */
using Torvovex.Translation;

namespace Torvovex.Base.Models.Formulary;

public class SquareModel : FormularyBaseModel
{
    public SquareModel() : base(AppResources.FormularySquare)
    {
        var a = Length(AppResources.FormularySide, "a");
        var d = Length(AppResources.FormularyDiagonal, "d", "a · √2");
        var A = Area("A", "a²");
        var U = Perimeter("U", "4 · a");
        // The side can come from the diagonal, the area or the perimeter; A = 16 gives a = 4, and
        // then d = 4·√2 ≈ 5.66 and U = 16.
        Rule(a, () => d.V / Math.Sqrt(2), () => Sqrt(A.V), () => U.V / 4);
        Rule(d, () => a.V * Math.Sqrt(2));
        Rule(A, () => Sq(a.V));
        Rule(U, () => 4 * a.V);
    }
}

public class RectangleModel : FormularyBaseModel
{
    public RectangleModel() : base(AppResources.FormularyRectangle)
    {
        var a = Length(AppResources.FormularySide, "a");
        var b = Length(AppResources.FormularySide, "b");
        var d = Length(AppResources.FormularyDiagonal, "d", "√(a² + b²)");
        var A = Area("A", "a · b");
        var U = Perimeter("U", "2 · (a + b)");
        // A side comes from the area or the perimeter with the other side, or from the diagonal; A
        // = 12 and b = 3 give a = 4.
        Rule(a, () => A.V / b.V, () => U.V / 2 - b.V, () => Sqrt(Sq(d.V) - Sq(b.V)));
        Rule(b, () => A.V / a.V, () => U.V / 2 - a.V, () => Sqrt(Sq(d.V) - Sq(a.V)));
        // Any two of d, A and U give the third, since (a + b)² = d² + 2A.
        Rule(d, () => Sqrt(Sq(a.V) + Sq(b.V)), () => Sqrt(Sq(U.V / 2) - 2 * A.V));
        // Traced with a = 3, b = 4: U = 14 and d = 5 give A = (7² − 5²) / 2 = 12.
        Rule(A, () => a.V * b.V, () => (Sq(U.V / 2) - Sq(d.V)) / 2);
        // The same rectangle checks out here as well: 2 · √(25 + 2 · 12) = 2 · 7 = 14.
        Rule(U, () => 2 * (a.V + b.V), () => 2 * Sqrt(Sq(d.V) + 2 * A.V));
    }
}

public class ParallelogramModel : FormularyBaseModel
{
    public ParallelogramModel() : base(AppResources.FormularyParallelogram)
    {
        var a = Length(AppResources.FormularySide, "a");
        var b = Length(AppResources.FormularySide, "b");
        var h = Length(AppResources.Height, "h", "b · sin α");
        var α = Angle("α");
        var e = Length(AppResources.FormularyDiagonal, "e", "√(a² + b² + 2ab · cos α)");
        var A = Area("A", "a · h");
        var U = Perimeter("U", "2 · (a + b)");
        Rule(a, () => A.V / h.V, () => U.V / 2 - b.V);
        // With no b the side comes from the height and angle, since h = b · sin α.
        Rule(b, () => h.V / Sin(α.V), () => U.V / 2 - a.V);
        Rule(h, () => b.V * Sin(α.V), () => A.V / a.V);
        // α is found only from h and b, so it always needs both values first.
        Rule(α, () => Asin(h.V / b.V));
        Rule(e, () => Sqrt(Sq(a.V) + Sq(b.V) + 2 * a.V * b.V * Cos(α.V)));
        Rule(A, () => a.V * h.V);
        Rule(U, () => 2 * (a.V + b.V));
    }
}

public class RhombusModel : FormularyBaseModel
{
    public RhombusModel() : base(AppResources.FormularyRhombus)
    {
        var a = Length(AppResources.FormularySide, "a", "√((e/2)² + (f/2)²)");
        var e = Length(AppResources.FormularyDiagonal, "e", "2a · cos(α/2)");
        var f = Length(AppResources.FormularyDiagonal, "f", "2a · sin(α/2)");
        var h = Length(AppResources.Height, "h", "a · sin α");
        var α = Angle("α");
        var A = Area("A", "e · f / 2");
        var U = Perimeter("U", "4 · a");
        Rule(a, () => Sqrt(Sq(e.V / 2) + Sq(f.V / 2)), () => U.V / 4, () => A.V / h.V, () => h.V / Sin(α.V));
        Rule(e, () => 2 * a.V * Cos(α.V / 2), () => 2 * A.V / f.V, () => Sqrt(4 * Sq(a.V) - Sq(f.V)));
        Rule(f, () => 2 * a.V * Sin(α.V / 2), () => 2 * A.V / e.V, () => Sqrt(4 * Sq(a.V) - Sq(e.V)));
        Rule(h, () => a.V * Sin(α.V), () => A.V / a.V);
        // Because e = 2a·cos(α/2) and f = 2a·sin(α/2), f / e is tan(α/2). Equal diagonals give α =
        // 2 · 45° = 90°.
        Rule(α, () => 2 * Atan(f.V / e.V), () => Asin(h.V / a.V));
        Rule(A, () => e.V * f.V / 2, () => a.V * h.V);
        Rule(U, () => 4 * a.V);
    }
}
