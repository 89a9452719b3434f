/*
 * Opens formulary pages by tapping through tiles from the main page and checks their computed
 * lines. Each line shows the formula followed by the value, such as "Fläche A = a²: 16 m²". The
 * expected values are small cases with exact or two-place results.
 */
namespace Torvovex.Tests;

public class FormularyTests
{
    /// <summary>Taps from the main page through the given tiles and returns the last page.</summary>
    static string Open(params string[] tiles)
    {
        Host.Home();
        // The fold keeps only the page printed after the last tap; with no tiles it returns "".
        return tiles.Aggregate("", (_, tile) => Host.Run("tap " + tile));
    }

    [Fact]
    public void SubMenuTileOpensItsShapePage()
    {
        var page = Open("Formelsammlung", "Dreiecke");
        Assert.Contains("# Dreiecke", page);
        Assert.Contains("[Gleichschenkliges Dreieck]", page);
        Assert.Contains("# Gleichschenkliges Dreieck", Host.Run("tap Gleichschenkliges Dreieck"));
        // Back returns from the shape page to the sub-menu page.
        Assert.Contains("# Dreiecke", Host.Run("back"));
    }

    [Fact]
    public void PythagorasAndGradient()
    {
        Open("Formelsammlung", "Satz des Pythagoras");
        Host.Run("type Kathete a = 3");
        // 3-4-5 triangle: √(9 + 16) = 5.
        Assert.Contains("Hypotenuse c = √(a² + b²): 5 m", Host.Run("type Kathete b = 4"));
        Open("Formelsammlung", "Steigung und Gefälle");
        Host.Run("type Höhenunterschied h = 1");
        // 100 · 1 / 20 = 5 %.
        Assert.Contains("Steigung p = 100 · h / l: 5 %", Host.Run("type Länge l = 20"));
    }

    [Fact]
    public void SquareKeepsNumbersInOtherUnit()
    {
        Open("Formelsammlung", "Vierecke", "Quadrat");
        var page = Host.Run("type Seite a = 4");
        Assert.Contains("Fläche A = a²: 16 m²", page);
        Assert.Contains("Umfang U = 4 · a: 16 m", page);
        Host.Run("tap m");
        page = Host.Run("tap Zentimeter (cm)");
        // Switching the unit to centimetres keeps the typed number 4 and only changes the units,
        // rather than converting to 400.
        Assert.Contains("Seite a: 4 cm", page);
        Assert.Contains("Fläche A = a²: 16 cm²", page);
        // Emptying the typed value empties what followed from it.
        Assert.Contains("Fläche A = a²:  cm²", Host.Run("type Seite a = "));
    }

    [Fact]
    public void IsoscelesTriangle()
    {
        Open("Formelsammlung", "Dreiecke", "Gleichschenkliges Dreieck");
        Host.Run("type Schenkel a = 5");
        var page = Host.Run("type Basis c = 6");
        // h = √(25 − 36/4) = √16 = 4, and A = 6 · 4 / 2 = 12.
        Assert.Contains("Höhe h = √(a² − c²/4): 4 m", page);
        Assert.Contains("Fläche A = c · h / 2: 12 m²", page);
    }

    [Fact]
    public void Circle()
    {
        Open("Formelsammlung", "Kreise", "Kreis");
        var page = Host.Run("type Radius r = 2");
        Assert.Contains("Durchmesser d = 2 · r: 4 m", page);
        // With r = 2, both π · 4 and 2 · π · 2 round to 12,57.
        Assert.Contains("Fläche A = π · r²: 12,57 m²", page);
        Assert.Contains("Umfang U = 2 · π · r: 12,57 m", page);
    }

    [Fact]
    public void Cuboid()
    {
        Open("Formelsammlung", "Körper", "Quader");
        Host.Run("type Länge a = 2");
        Host.Run("type Breite b = 3");
        var page = Host.Run("type Höhe c = 4");
        Assert.Contains("Volumen V = a · b · c: 24 m³", page);
        // 2 · 3 · 4 = 24, and 2 · (6 + 8 + 12) = 52.
        Assert.Contains("Oberfläche O = 2 · (ab + ac + bc): 52 m²", page);
    }

    [Fact]
    public void AngleConversionAndSwap()
    {
        Open("Formelsammlung", "Winkelumrechnung");
        // 90° = π/2 ≈ 1,57 rad, and as gon 90 · 400/360 = 100.
        Assert.Contains("Ergebnis: 1,57 rad", Host.Run("type Eingabe = 90"));
        Host.Run("tap Nach");
        Assert.Contains("Ergebnis: 100 gon", Host.Run("tap Gon"));
        var page = Host.Run("tap ButtonSwap");
        Assert.Contains("Von: Gon", page);
        // The swap exchanges the from and to units and keeps the result, so 100 gon as input gives
        // 90 ° again.
        Assert.Contains("Ergebnis: 90 °", page);
        Host.Run("tap Nach");
        Host.Run("tap Grad, Minuten, Sekunden");
        Host.Run("tap Von");
        Host.Run("tap Grad");
        page = Host.Run("type Eingabe = 30,5");
        Assert.Contains("Grad: 30 °", page);
        Assert.Contains("Min: 30 '", page);
        // 30,5° splits into 30°, 0,5 · 60 = 30' and 0''.
        Assert.Contains("Sek: 0 ''", page);
        // Minutes and seconds take the sign of the degrees.
        Host.Run("tap ButtonSwap");
        Host.Run("type Grad = -30");
        Host.Run("type Sek = 36");
        // −30° 30' 36'' is −(30 + 30/60 + 36/3600) = −30,51°.
        Assert.Contains("Ergebnis: -30,51 °", Host.Run("type Min = 30"));
    }
}
