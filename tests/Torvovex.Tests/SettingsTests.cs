/*
 * Drives the settings page through the shared Host and checks both the pages and
 * AppSettings.Current. Settings goes home and opens the settings page, and Choose opens a cell and
 * taps an item in its dialog. Since all tests share one app, tests that change a setting set it
 * back at the end so later tests see the defaults. Some tests also save and load AppSettings
 * directly through PlatformService.Preference.
 */
using System.Text.Json;
using Torvovex.Base;

namespace Torvovex.Tests;

public class SettingsTests
{
    static string Settings()
    {
        Host.Home();
        return Host.Run("tap settings.png");
    }

    static void Choose(string cell, string item)
    {
        Settings();
        Host.Run("tap " + cell);
        Host.Run("tap " + item);
    }

    [Fact]
    public async Task DecimalPlacesAndWeightUnitReachACalculator()
    {
        // Back pressed again while the dialog is closing changes nothing.
        Settings();
        Host.Run("tap Nachkommastellen");
        await Host.BackTwiceOnDialog();
        Assert.Contains("# Einstellungen", Host.Run("show"));
        Choose("Nachkommastellen", "3");
        Choose("Gewicht", "Tonne (t)");
        Host.Home();
        Host.Run("tap Bedarfsrechner");
        Assert.Contains("Toolbar: [m] | [t]", Host.Run("tap Baustoffe"));
        Host.Run("type Breite = 1,23456");
        Host.Run("type Höhe = 1");
        // 1,23456 × 1 × 1 rounded to the 3 chosen places gives 1,235.
        Assert.Contains("Volumen: 1,235 m³", Host.Run("type Tiefe = 1"));
        Choose("Nachkommastellen", "2");
        Choose("Gewicht", "Kilogramm (kg)");
        // The tests expect 2 places and unit value 1 after choosing kilogram again.
        Assert.Equal((2, 1), (AppSettings.Current.DecimalPlaces, AppSettings.Current.WeightUnit));
    }

    [Fact]
    public void CalculatorInputMethodFillsTheField()
    {
        Choose("Eingabemethode", "Taschenrechner");
        Host.Home();
        Host.Run("tap Bedarfsrechner");
        Host.Run("tap Baustoffe");
        Assert.Contains("# Taschenrechner", Host.Run("tap Breite"));
        Host.Run("tap 7");
        // Tapping the field opens the calculator page, and OK writes the typed 7 back into it.
        Assert.Contains("Breite: 7 m", Host.Run("tap OK"));
        Choose("Eingabemethode", "Tastatur");
        Assert.Equal(InputMethod.Keyboard, AppSettings.Current.InputMethod);
    }

    [Fact]
    public async Task DataSetAddedSurvivesAReload()
    {
        Settings();
        Host.Run("tap Kieskörnungen");
        Host.Run("tap Hinzufügen");
        Host.Run("type Bezeichnung = Kies 8/16");
        Host.Run("type Dichte (t/m³) = 1,7");
        Assert.Contains("- Kies 8/16 | Dichte (t/m³): 1,7", Host.Run("tap Speichern"));
        // The first Speichern saves the form and shows the row; this second one saves the list. A
        // fresh AppSettings loaded from storage must then contain the entry.
        Host.Run("tap Speichern");
        var fresh = new AppSettings();
        await fresh.Load();
        Assert.Contains(fresh.GravelDatas, d => d.Name == "Kies 8/16" && d.Density == 1.7);
        Host.Home();
        Host.Run("tap Bedarfsrechner");
        Host.Run("tap Baustoffe");
        Assert.Contains("Kies 8/16", Host.Run("tap Material wählen"));
        Host.Run("tap Abbrechen");
    }

    [Fact]
    public void NonNumberIsRefused()
    {
        Settings();
        Host.Run("tap Sandkörnungen");
        Host.Run("tap Hinzufügen");
        Host.Run("type Bezeichnung = Sand abc");
        Host.Run("type Dichte (t/m³) = abc");
        // "yes" answers the alert raised by Speichern. The form stays open with the name kept and
        // the entry is not added.
        var page = Host.Run("tap Speichern", "yes");
        Assert.Contains("„abc“ ist keine Zahl.", page);
        Assert.Contains("Bezeichnung: Sand abc", page);
        Host.Run("back");
        // Two backs leave the form and the data-set list and return to the settings page.
        Assert.Contains("[Sandkörnungen]", Host.Run("back"));
        Assert.DoesNotContain(AppSettings.Current.SandDatas, d => d.Name == "Sand abc");
    }

    [Fact]
    public void HelpVersionAndLicences()
    {
        var page = Settings();
        Assert.Contains("[Software] Version ", page);
        Assert.Contains("© Torvovex", page);
        Assert.Contains("Öffne: https://example.com/hilfe", Host.Run("tap Onlinehilfe"));
        page = Host.Run("tap Open-Source-Lizenzen");
        Assert.Contains("CommunityToolkit.Mvvm", page);
        Assert.Contains("Microsoft.Maui.Controls", page);
    }

    [Fact]
    public async Task ResetBringsBackTheDefaults()
    {
        Choose("Nachkommastellen", "4");
        // The first answer, "no", declines the reset and the setting stays at 4. "yes" then
        // restores 2 places and four gravel entries, and removes the stored "AppSettings" key.
        Host.Run("tap App zurücksetzen", "no");
        Assert.Equal(4, AppSettings.Current.DecimalPlaces);
        Host.Run("tap App zurücksetzen", "yes");
        Assert.Equal(2, AppSettings.Current.DecimalPlaces);
        Assert.Equal(4, AppSettings.Current.GravelDatas.Count);
        Assert.False(await PlatformService.Preference.Has("AppSettings"));
    }

    [Fact]
    public async Task SavedSettingsComeBackLongValueIncluded()
    {
        Assert.IsType<MauiPreferenceService>(PlatformService.Preference);
        var saved = new AppSettings { DecimalPlaces = 4, WeightUnit = 2, InputMethod = InputMethod.NumericalKeyboard };
        // A 5000-character name makes the stored string longer than 5000 characters. Comparing the
        // JSON of the saved and loaded settings checks every field at once.
        saved.OtherDatas.Add(new MaterialData(new string('x', 5000), 1.25));
        await saved.Save();
        Assert.True((await PlatformService.Preference.Get("AppSettings")).Length > 5000);
        var loaded = new AppSettings();
        await loaded.Load();
        Assert.Equal(JsonSerializer.Serialize(saved), JsonSerializer.Serialize(loaded));
        // Writes the app's own settings back so the store matches them for the tests that follow.
        await AppSettings.Current.Save();
    }
}
