/*
 * These tests work the soil page: the advert shown before it, the binder calculator and the
 * microwave test for water content. Because opting out of the advert carries over to later opens,
 * OpenSoilPage accepts the page either with or without the advert in front. Each check types into
 * a field and asserts on the page text that the host returns afterwards.
 */
namespace Torvovex.Tests;

public class SoilTests
{
    /// <summary>Opens the soil page, passing the advert if it shows.</summary>
    static string OpenSoilPage()
    {
        Host.Home();
        var page = Host.Run("tap Bodenverbesserung");
        // The advert may already be switched off by an earlier test, so its OK is tapped only when
        // it shows.
        return page.Contains("Mobiles Bodenlabor") ? Host.Run("tap OK") : page;
    }

    [Fact]
    public void AdvertNotShownAgainOpensTheSoilPageDirectly()
    {
        Host.Home();
        var advert = Host.Run("tap Bodenverbesserung");
        Assert.Contains("Mobiles Bodenlabor", advert);
        Assert.Contains("Öffne: https://example.com/bodenlabor", Host.Run("tap Mehr erfahren"));
        Assert.Contains("[x] Nicht mehr anzeigen", Host.Run("tap Nicht mehr anzeigen"));
        Assert.Contains("# Bodenverbesserung", Host.Run("tap OK"));
        Assert.Contains("[Bedarfsrechner]", Host.Run("back"));
        // Once opted out, the same tile skips the advert and goes straight to the soil page.
        Assert.Contains("# Bodenverbesserung", Host.Run("tap Bodenverbesserung"));
    }

    [Fact]
    public void BinderAmountAndLightSignals()
    {
        OpenSoilPage();
        Host.Run("tap edit_icon_padding.png", "1,8");
        Host.Run("type Bodenvolumen = 10");
        Host.Run("type Natürlicher Wassergehalt = 20");
        var page = Host.Run("type Ziel-Wassergehalt = 15");
        // The amount to reduce is the natural content minus the target, 20 − 15 = 5 %.
        Assert.Contains("Zu reduzierender Wassergehalt: 5 %", page);
        Assert.Contains("Bindemittelanteil: 5 %", page);
        Assert.Contains("Bindemittelmenge: 900kg", page);
        Assert.Contains("\n36\n", Host.Run("type Entry = 25"));
        // Text that is no number gives no amount, and the field keeps working.
        Assert.Contains("Bindemittelmenge: kg", Host.Run("type Bodenvolumen = abc"));
        // Doubling the volume from 10 to 20 doubles the amount from 900 kg to 1800 kg.
        Assert.Contains("Bindemittelmenge: 1800kg", Host.Run("type Bodenvolumen = 20"));
        // 1,125 t rounds half away from zero, as the calculator does.
        Host.Run("type Bodenvolumen = 10");
        Host.Run("tap Bindemittelart");
        Host.Run("tap Mischbinder 70/30");
        Host.Run("tap kg");
        page = Host.Run("tap Tonne (t)");
        Assert.Contains("Bindemittelanteil: 6,25 %", page);
        Assert.Contains("Bindemittelmenge: 1,13t", page);
        Host.Run("tap t");
        Host.Run("tap Kilogramm (kg)");
        Assert.Contains("Protokollvorlage.pdf (", Host.Run("tap Protokollvorlage für das Labor"));
    }

    [Fact]
    public async Task MicrowaveTestGivesTheNaturalWaterContent()
    {
        OpenSoilPage();
        Host.Run("tap microwave.png");
        Host.Run("tap kg");
        Host.Run("tap Gramm (g)");
        Host.Run("type Gewicht der Probe feucht = 500");
        var page = Host.Run("type Gewicht der Probe trocken = 400");
        Assert.Contains("Wassergehalt: 100g", page);
        // The share is taken against the dry weight: (500 − 400) / 400 = 25 %, not 100 / 500.
        Assert.Contains("Wassergehalt: 25%", page);
        Assert.Contains("Natürlicher Wassergehalt: 25 %", Host.Run("tap Übernehmen"));
        // The navigation bar's back arrow closes the test alone.
        Host.Run("tap microwave.png");
        // Navigates back on the UI thread as the bar's arrow would; "show" then reads the current
        // page without acting on it.
        await Host.OnUi(() => Shell.Current.GoToAsync(".."));
        Assert.Contains("# Bodenverbesserung", Host.Run("show"));
    }
}
