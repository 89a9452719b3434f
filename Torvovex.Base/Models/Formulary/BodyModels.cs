/*
 * Defines seven solids as formula pages on the formulary base. Each constructor adds its inputs in
 * page order, then gives each input one or more rules. A rule's alternative formulas are tried in
 * turn by the base's repeated pass, so one typed value can lead to others and those to more. A
 * formula whose inputs are still unknown, or whose square root is negative, yields NaN and is
 * passed over.
 */
using Torvovex.Translation;

namespace Torvovex.Base.Models.Formulary;

public class CubeModel : FormularyBaseModel
{
    public CubeModel() : base(AppResources.FormularyCube)
    {
        var a = Length(AppResources.FormularySide, "a");
        var f = Length(AppResources.FormularyFaceDiagonal, "f", "a · √2");
        var d = Length(AppResources.FormularySpaceDiagonal, "d", "a · √3");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "6 · a²");
        var V = Volume("V", "a³");
        // The side follows from any of the other four values. For example, V = 27 gives a = 3, and
        // the later rules of the same pass then give f ≈ 4.24, d ≈ 5.20 and O = 54.
        Rule(a, () => f.V / Math.Sqrt(2), () => d.V / Math.Sqrt(3), () => Sqrt(O.V / 6), () => Math.Cbrt(V.V));
        Rule(f, () => a.V * Math.Sqrt(2));
        Rule(d, () => a.V * Math.Sqrt(3));
        Rule(O, () => 6 * Sq(a.V));
        Rule(V, () => a.V * a.V * a.V);
    }
}

public class CuboidModel : FormularyBaseModel
{
    public CuboidModel() : base(AppResources.FormularyCuboid)
    {
        // The sides sit in an array so that one loop can give each of them the same three rules.
        FormularyInput[] s = [Length(AppResources.Length, "a"), Length(AppResources.Width, "b"), Length(AppResources.Height, "c")];
        var d = Length(AppResources.FormularySpaceDiagonal, "d", "√(a² + b² + c²)");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "2 · (ab + ac + bc)");
        var V = Volume("V", "a · b · c");
        for (int i = 0; i < 3; i++)
        {
            // The rotation gives (a, b, c), then (b, c, a), then (c, a, b), so each side is solved
            // from the other two.
            var (x, y, z) = (s[i], s[(i + 1) % 3], s[(i + 2) % 3]);
            // The third formula solves O/2 = xy + xz + yz for x. For example, b = 2, c = 3 and O =
            // 22 give (11 − 6) / 5 = 1.
            Rule(x, () => V.V / (y.V * z.V), () => Sqrt(Sq(d.V) - Sq(y.V) - Sq(z.V)), () => (O.V / 2 - y.V * z.V) / (y.V + z.V));
        }
        var (a, b, c) = (s[0], s[1], s[2]);
        Rule(d, () => Sqrt(Sq(a.V) + Sq(b.V) + Sq(c.V)));
        Rule(O, () => 2 * (a.V * b.V + a.V * c.V + b.V * c.V));
        Rule(V, () => a.V * b.V * c.V);
    }
}

public class CylinderModel : FormularyBaseModel
{
    public CylinderModel() : base(AppResources.FormularyCylinder)
    {
        var r = Length(AppResources.FormularyRadius, "r");
        var d = Length(AppResources.FormularyDiameter, "d", "2 · r");
        var h = Length(AppResources.Height, "h");
        var M = Add(AppResources.FormularyLateralSurface, "M", Dimension.Area, "2 · π · r · h");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "2 · π · r² + M");
        var V = Volume("V", "π · r² · h");
        // The last formula is the positive root of r² + h·r − O/(2π) = 0. For example, h = 1 and O
        // = 4π give (3 − 1) / 2 = 1.
        Rule(r, () => d.V / 2, () => Sqrt(V.V / (PI * h.V)), () => M.V / (2 * PI * h.V), () => (Sqrt(Sq(h.V) + 2 * O.V / PI) - h.V) / 2);
        Rule(d, () => 2 * r.V);
        // Height comes from V, M or O, and each way also needs the radius.
        Rule(h, () => V.V / (PI * Sq(r.V)), () => M.V / (2 * PI * r.V), () => (O.V - 2 * PI * Sq(r.V)) / (2 * PI * r.V));
        Rule(M, () => 2 * PI * r.V * h.V, () => O.V - 2 * PI * Sq(r.V));
        Rule(O, () => 2 * PI * Sq(r.V) + M.V);
        Rule(V, () => PI * Sq(r.V) * h.V);
    }
}

public class ConeModel : FormularyBaseModel
{
    public ConeModel() : base(AppResources.FormularyCone)
    {
        var r = Length(AppResources.FormularyRadius, "r");
        var h = Length(AppResources.Height, "h");
        var s = Length(AppResources.FormularySlantHeight, "s", "√(r² + h²)");
        var M = Add(AppResources.FormularyLateralSurface, "M", Dimension.Area, "π · r · s");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "π · r² + M");
        var V = Volume("V", "π · r² · h / 3");
        // The last formula is the positive root of r² + s·r − O/π = 0. For example, s = 5 and O =
        // 24π give (11 − 5) / 2 = 3, the 3-4-5 cone.
        Rule(r, () => Sqrt(Sq(s.V) - Sq(h.V)), () => M.V / (PI * s.V), () => Sqrt(3 * V.V / (PI * h.V)), () => (Sqrt(Sq(s.V) + 4 * O.V / PI) - s.V) / 2);
        // The height has no formula from M or O, so those lead to it only through r and s.
        Rule(h, () => Sqrt(Sq(s.V) - Sq(r.V)), () => 3 * V.V / (PI * Sq(r.V)));
        Rule(s, () => Sqrt(Sq(r.V) + Sq(h.V)), () => M.V / (PI * r.V));
        Rule(M, () => PI * r.V * s.V, () => O.V - PI * Sq(r.V));
        Rule(O, () => PI * Sq(r.V) + M.V);
        Rule(V, () => PI * Sq(r.V) * h.V / 3);
    }
}

/// <summary>
/// A pyramid on a square base.
/// </summary>
public class PyramidModel : FormularyBaseModel
{
    public PyramidModel() : base(AppResources.FormularyPyramid)
    {
        var a = Length(AppResources.FormularySide, "a");
        var h = Length(AppResources.Height, "h");
        var hs = Length(AppResources.FormularyFaceHeight, "hs", "√(h² + a²/4)");
        var s = Length(AppResources.FormularyEdge, "s", "√(hs² + a²/4)");
        var M = Add(AppResources.FormularyLateralSurface, "M", Dimension.Area, "2 · a · hs");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "a² + M");
        var V = Volume("V", "a² · h / 3");
        // The first two come from hs² = h² + (a/2)² and s² = hs² + (a/2)². For example, a = 6 and
        // h = 4 give hs = 5, s = √34, M = 60, O = 96 and V = 48.
        Rule(a, () => 2 * Sqrt(Sq(hs.V) - Sq(h.V)), () => 2 * Sqrt(Sq(s.V) - Sq(hs.V)), () => M.V / (2 * hs.V), () => Sqrt(3 * V.V / h.V), () => Sqrt(O.V - M.V));
        Rule(h, () => Sqrt(Sq(hs.V) - Sq(a.V / 2)), () => 3 * V.V / Sq(a.V));
        Rule(hs, () => Sqrt(Sq(h.V) + Sq(a.V / 2)), () => Sqrt(Sq(s.V) - Sq(a.V / 2)), () => M.V / (2 * a.V));
        Rule(s, () => Sqrt(Sq(hs.V) + Sq(a.V / 2)));
        // The second formula takes the base from the whole surface, the reverse of the surface
        // rule below.
        Rule(M, () => 2 * a.V * hs.V, () => O.V - Sq(a.V));
        Rule(O, () => Sq(a.V) + M.V);
        Rule(V, () => Sq(a.V) * h.V / 3);
    }
}

public class TruncatedConeModel : FormularyBaseModel
{
    public TruncatedConeModel() : base(AppResources.FormularyTruncatedCone)
    {
        var R = Length(AppResources.FormularyRadius, "R");
        var r = Length(AppResources.FormularyRadius, "r");
        var h = Length(AppResources.Height, "h");
        var s = Length(AppResources.FormularySlantHeight, "s", "√(h² + (R − r)²)");
        var M = Add(AppResources.FormularyLateralSurface, "M", Dimension.Area, "π · s · (R + r)");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "π · (R² + r²) + M");
        var V = Volume("V", "π · h / 3 · (R² + R·r + r²)");
        // R is the larger radius.
        Rule(R, () => r.V + Sqrt(Sq(s.V) - Sq(h.V)), () => M.V / (PI * s.V) - r.V);
        // The smaller radius is the larger one less the horizontal part of the slant. For example,
        // R = 4 and h = 4 with s = 5 give r = 1, M = 25π and V = 28π.
        Rule(r, () => R.V - Sqrt(Sq(s.V) - Sq(h.V)), () => M.V / (PI * s.V) - R.V);
        // Height from volume needs both radii, since V = πh/3 · (R² + Rr + r²).
        Rule(h, () => Sqrt(Sq(s.V) - Sq(R.V - r.V)), () => 3 * V.V / (PI * (Sq(R.V) + R.V * r.V + Sq(r.V))));
        Rule(s, () => Sqrt(Sq(h.V) + Sq(R.V - r.V)), () => M.V / (PI * (R.V + r.V)));
        Rule(M, () => PI * s.V * (R.V + r.V), () => O.V - PI * (Sq(R.V) + Sq(r.V)));
        Rule(O, () => PI * (Sq(R.V) + Sq(r.V)) + M.V);
        Rule(V, () => PI * h.V / 3 * (Sq(R.V) + R.V * r.V + Sq(r.V)));
    }
}

/// <summary>
/// A frustum on a square base: a below, b on top.
/// </summary>
public class TruncatedPyramidModel : FormularyBaseModel
{
    public TruncatedPyramidModel() : base(AppResources.FormularyTruncatedPyramid)
    {
        var a = Length(AppResources.FormularySide, "a");
        var b = Length(AppResources.FormularySide, "b");
        var h = Length(AppResources.Height, "h");
        var hs = Length(AppResources.FormularyFaceHeight, "hs", "√(h² + ((a − b)/2)²)");
        var M = Add(AppResources.FormularyLateralSurface, "M", Dimension.Area, "2 · (a + b) · hs");
        var O = Add(AppResources.FormularySurface, "O", Dimension.Area, "a² + b² + M");
        var V = Volume("V", "h / 3 · (a² + a·b + b²)");
        // From hs² = h² + ((a − b)/2)². For example, a = 8, b = 2 and h = 4 give hs = 5, M = 100,
        // O = 168 and V = 112.
        Rule(a, () => b.V + 2 * Sqrt(Sq(hs.V) - Sq(h.V)), () => M.V / (2 * hs.V) - b.V);
        // b is taken as the smaller top side, mirroring a's formula.
        Rule(b, () => a.V - 2 * Sqrt(Sq(hs.V) - Sq(h.V)), () => M.V / (2 * hs.V) - a.V);
        Rule(h, () => Sqrt(Sq(hs.V) - Sq((a.V - b.V) / 2)), () => 3 * V.V / (Sq(a.V) + a.V * b.V + Sq(b.V)));
        Rule(hs, () => Sqrt(Sq(h.V) + Sq((a.V - b.V) / 2)), () => M.V / (2 * (a.V + b.V)));
        Rule(M, () => 2 * (a.V + b.V) * hs.V, () => O.V - Sq(a.V) - Sq(b.V));
        Rule(O, () => Sq(a.V) + Sq(b.V) + M.V);
        Rule(V, () => h.V / 3 * (Sq(a.V) + a.V * b.V + Sq(b.V)));
    }
}
