/*
 * These tests drive the shortcut list through the text host's tap, type, drag and menu commands.
 * They also set up, save and load ShortcutData.Current directly on the UI thread. Each test clears
 * the stored list first and again at the end, so no shortcuts are carried into other tests. What
 * was saved is checked by reading the "Shortcuts" preference back as JSON, not by trusting the
 * in-memory list.
 */
using System.Text.Json;
using Torvovex.Base;

namespace Torvovex.Tests;

public class ShortcutsTests
{
    /// <summary>
    /// Runs on the UI thread and saves right after clearing, so the stored preference is emptied as
    /// well as the in-memory list.
    /// </summary>
    static Task Clear() => Host.OnUi(async () => { ShortcutData.Current.Clear(); await ShortcutData.Save(); });

    /// <summary>
    /// Reads the saved JSON straight from the preference and keeps only the names in stored order,
    /// so the assertions check persistence rather than the live list.
    /// </summary>
    static async Task<string[]> Stored() =>
        JsonSerializer.Deserialize<List<ShortcutData>>(await PlatformService.Preference.Get("Shortcuts"))!.Select(s => s.Name).ToArray();

    /// <summary>
    /// Fills the add dialog's two fields and confirms it; the caller checks whether the dialog
    /// closed.
    /// </summary>
    static void Add(string name, string address)
    {
        Host.Run("tap Hinzufügen");
        Host.Run("type Bezeichnung = " + name);
        Host.Run("type Adresse = " + address);
        Host.Run("tap OK");
    }

    [Fact]
    public async Task AddOpenReorderDeleteAndKeep()
    {
        await Clear();
        Host.Home();
        Host.Run("tap Schnellzugriffe");
        Add("Wetter", "example.com/wetter");
        Add("Büro", "+49 711 1234");
        // A page address whose index is no page of the list keeps the dialog open.
        Add("Seite", "page:abc");
        Host.Run("type Adresse = page:99");
        Assert.Contains("Adresse: page:99", Host.Run("tap OK"));
        Host.Run("tap Abbrechen");
        // Picking a page from the drop-down instead of typing stores it as a page address, here
        // page:9.
        Host.Run("tap Hinzufügen");
        Host.Run("tap arrow_drop_down.png");
        Host.Run("tap Taschenrechner");
        var page = Host.Run("tap OK");
        Assert.Contains("- Wetter | https://example.com/wetter", page);
        Assert.Contains("- Büro | tel:+49 711 1234", page);
        Assert.Contains("- Taschenrechner | page:9", page);
        Assert.Contains("Öffne: https://example.com/wetter", Host.Run("tap Wetter"));
        Assert.Contains("Öffne: tel:+49 711 1234", Host.Run("tap Büro"));
        Assert.Contains("# Taschenrechner", Host.Run("tap Taschenrechner"));
        Host.Run("back");
        // The list starts as Wetter, Büro, Taschenrechner; dropping Taschenrechner on Wetter gives
        // Taschenrechner, Wetter, Büro.
        Host.Run("drag Taschenrechner = Wetter");
        Host.Run("menu Büro = Bearbeiten");
        Host.Run("type Bezeichnung = Büro 2");
        Host.Run("tap OK");
        Assert.DoesNotContain("Wetter", Host.Run("menu Wetter = Löschen"));
        // After the rename and the delete, only the moved entry and the renamed one stay saved, in
        // the dragged order.
        Assert.Equal(["Taschenrechner", "Büro 2"], await Stored());
        await Clear();
    }

    [Fact]
    public async Task JumpListActionOpensTheShortcut()
    {
        await Host.OnUi(async () =>
        {
            ShortcutData.Current.Clear();
            // Actions are numbered in list order, so action 0 is this page shortcut and action 1
            // is the web one.
            ShortcutData.Current.Add(new ShortcutData("Rechner", 9));
            ShortcutData.Current.Add(new ShortcutData("Wetter", "https://example.com/wetter"));
            await ShortcutData.Save();
            await App.RegisterShortcuts();
        });
        Host.Home();
        Assert.Contains("Öffne: https://example.com/wetter", Host.Run("action 1"));
        Assert.Contains("# Taschenrechner", Host.Run("action 0"));
        // A second App instance takes over the actions, every time.
        var first = Application.Current!;
        // The instance is discarded; only its constructor's effect on the app actions matters.
        await Host.OnUi(() => { _ = new App(); return Task.CompletedTask; });
        Assert.Contains("Öffne: https://example.com/wetter", Host.Run("action 1"));
        Assert.Contains("Öffne: https://example.com/wetter", Host.Run("action 1"));
        // Back to the first App: the second one's handler leaves on the next action, and the first
        // one's, which left while it was stale, comes back.
        Application.Current = first;
        Host.Run("action 1");
        // Re-attaches the first App's private handler by reflection, so the next action must be
        // answered through it.
        AppActions.OnAppAction += typeof(App).GetMethod("AppActions_OnAppAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .CreateDelegate<EventHandler<AppActionEventArgs>>(first);
        Assert.Contains("Öffne: https://example.com/wetter", Host.Run("action 1"));
        await Clear();
        Host.Home();
    }

    [Fact]
    public async Task ListSurvivesSaveAndLoadInItsOrder()
    {
        string[] names = [];
        await Host.OnUi(async () =>
        {
            ShortcutData.Current.Clear();
            foreach (var name in new[] { "C", "A", "B" })
                ShortcutData.Current.Add(new ShortcutData(name, "https://example.com/" + name));
            await ShortcutData.Save();
            ShortcutData.Current.Clear();
            await ShortcutData.Load();
            names = ShortcutData.Current.Select(s => s.Name).ToArray();
        });
        Assert.Equal(["C", "A", "B"], names);
        await Clear();
    }
}
