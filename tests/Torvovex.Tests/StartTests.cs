/*
 * Checks that the start page shows its six tiles and the settings button, and that a tile opens
 * its page and back returns to the start.
 */
namespace Torvovex.Tests;

public class StartTests
{
    [Fact]
    public void StartShowsTheSixTilesAndSettings()
    {
        var page = Host.Started;
        foreach (var tile in new[] { "Bedarfsrechner", "Bodenverbesserung", "Formelsammlung", "Schnellzugriffe", "Informationen", "Taschenrechner" })
            Assert.Contains($"[{tile}]", page);
        Assert.Contains("Toolbar: [settings.png]", page);
    }

    [Fact]
    public void TileOpensItsPage()
    {
        Host.Home();
        var page = Host.Run("tap Formelsammlung");
        Assert.Contains("# Formelsammlung", page);
        Assert.Contains("[Satz des Pythagoras]", page);
        Assert.Contains("[Bedarfsrechner]", Host.Run("back"));
    }
}
