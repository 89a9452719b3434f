/*
 * Drives the demand calculators through the shared Host, each test opening one calculator from the
 * main page. Each test types some inputs and reads the derived values from the printed page.
 * Several tests type a result field to check that the calculation also runs backwards.
 */
namespace Torvovex.Tests;

public class DemandTests
{
    /// <summary>
    /// Goes home, opens the demand menu and returns the page of the chosen calculator.
    /// </summary>
    static string Open(string calculator)
    {
        Host.Home();
        Host.Run("tap Bedarfsrechner");
        return Host.Run("tap " + calculator);
    }

    [Fact]
    public void PavementTilesGiveAreaAmountAndWeight()
    {
        Open("Pflastersteine");
        Host.Run("tap edit_icon_padding.png");
        Host.Run("type Gewicht (kg/m²) = 150");
        Host.Run("type Stück pro m² = 40");
        Host.Run("tap Speichern");
        Host.Run("type Breite = 2");
        var page = Host.Run("type Länge = 3");
        // 2 × 3 = 6 m². At 40 pieces per m² that is 240 pieces, and at 150 kg/m² it is 900 kg.
        Assert.Contains("Fläche: 6 m²", page);
        Assert.Contains("Anzahl: 240 Stk.", page);
        Assert.Contains("Gewicht: 900 kg", page);
        Host.Run("tap kg");
        Assert.Contains("Gewicht: 0,9 t", Host.Run("tap Tonne (t)"));
        // Typing 160 pieces works backwards: 160 / 40 = 4 m².
        Assert.Contains("Fläche: 4 m²", Host.Run("type Anzahl = 160"));
    }

    [Fact]
    public void BuildingMaterialsGiveVolumeAndWeight()
    {
        Open("Baustoffe");
        Host.Run("tap Material wählen");
        // The dialog's radio buttons are disabled: the row takes the tap.
        Host.Run("tap ( ) Lehm");
        Host.Run("type Breite = 2");
        Host.Run("type Höhe = 3");
        var page = Host.Run("type Tiefe = 0,5");
        // 2 × 3 × 0,5 = 3 m³. 5400 kg for 3 m³ means 1,8 t/m³ for Lehm, so 9000 kg gives 9000 /
        // 1800 = 5 m³.
        Assert.Contains("Volumen: 3 m³", page);
        Assert.Contains("Gewicht: 5400 kg", page);
        Assert.Contains("Volumen: 5 m³", Host.Run("type Gewicht = 9000"));
    }

    [Fact]
    public async Task MaterialDialogListsSixGroupsAndCancelKeepsTheMaterial()
    {
        Open("Baustoffe");
        var dialog = Host.Run("tap Material wählen");
        // The "\n" makes each group name match a whole printed line.
        foreach (var group in new[] { "Blocksteine", "Steine", "Kieskörnungen", "Sandkörnungen", "Ton und Lehm", "Sonstige Böden" })
            Assert.Contains(group + "\n", dialog);
        Host.Run("tap ( ) Kies 0/16");
        Assert.Contains("(x) Kies 0/16", Host.Run("tap Material wählen"));
        // Cancel closes the dialog and keeps the earlier choice, Kies 0/16, shown with its
        // density.
        Assert.Contains("Dichte: 1,9 t/m³: Kies 0/16", Host.Run("tap Abbrechen"));
        // Back pressed again while the dialog is closing changes nothing.
        Host.Run("tap Material wählen");
        await Host.BackTwiceOnDialog();
        Assert.Contains("Dichte: 1,9 t/m³: Kies 0/16", Host.Run("show"));
    }

    [Fact]
    public void PalisadesGiveVolumeAndWeight()
    {
        Open("Palisaden");
        Host.Run("tap kg");
        Host.Run("tap Tonne (t)");
        Host.Run("type Breite = 0,1");
        Host.Run("type Höhe = 1");
        Assert.Contains("Volumen: 0,01 m³", Host.Run("type Tiefe = 0,1"));
        // 0,1 × 1 × 0,1 = 0,01 m³ per piece. Ten pieces are 0,1 m³, and 0,24 t for that is 2,4
        // t/m³.
        Assert.Contains("Gewicht: 0,24 t", Host.Run("type Anzahl = 10"));
    }

    [Fact]
    public void AsphaltGivesAnyOneFromTheOtherTwo()
    {
        Open("Asphaltrechner");
        Host.Run("tap kg");
        Host.Run("tap Tonne (t)");
        Host.Run("type Fläche = 10");
        // 10 m² × 0,04 m = 0,4 m³, and 0,96 t for that is 2,4 t/m³.
        Assert.Contains("Bedarf: 0,96 t", Host.Run("type Tiefe = 0,04"));
        Host.Run("tap Zurücksetzen");
        Host.Run("type Bedarf = 0,96");
        // After the reset, demand and area give the depth: 0,96 / 2,4 / 10 = 0,04 m.
        Assert.Contains("Tiefe: 0,04 m", Host.Run("type Fläche = 10"));
        // A demand that is not a number leaves the depth empty.
        Assert.Contains("Tiefe:  m", Host.Run("type Bedarf = x"));
    }
}
