using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Torvovex.Translation;

namespace Torvovex.Base;

/// <summary>
/// A user's link: an outside address (web, mail, phone), or a page of the app by its index in
/// InternalLink.List.
/// </summary>
public class ShortcutData
{
    private const string PreferenceKey = "Shortcuts";

    public static ObservableCollection<ShortcutData> Current { get; } = [];

    public string Name { get; set; } = "";
    public string Adresse { get; set; } = "";
    public bool Online { get; set; } = true;
    public int Page { get; set; }

    [JsonConstructor]
    public ShortcutData() { }

    public ShortcutData(string name, string adresse)
    {
        Name = name;
        Adresse = adresse;
    }

    public ShortcutData(string name, int page)
    {
        Name = name;
        Page = page;
        Online = false;
        Adresse = "page:" + page.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads the stored list into Current, keeping the same collection for its bindings.
    /// </summary>
    public static async Task Load()
    {
        var json = await PlatformService.Preference.Get(PreferenceKey);
        var list = string.IsNullOrEmpty(json) ? [] : JsonSerializer.Deserialize<List<ShortcutData>>(json)!;
        Current.Clear();
        foreach (var item in list)
        {
            Current.Add(item);
        }
    }

    public static async Task Save() => await PlatformService.Preference.Set(PreferenceKey, JsonSerializer.Serialize(Current.ToList()));

    /// <summary>
    /// Opens the shortcut at index in Current: an address outside, a page inside the app.
    /// </summary>
    public static async Task TriggerShortcut(int index)
    {
        var shortcut = Current[index];
        if (shortcut.Online)
        {
            await PlatformService.Navigation.OpenExternal(shortcut.Adresse);
        }
        else
        {
            await PlatformService.Navigation.GoTo(InternalLink.List[shortcut.Page].Route);
        }
    }
}

/// <summary>
/// A page of the app that a shortcut can open, with its Shell route.
/// </summary>
public class InternalLink(string name, string route)
{
    public string Name { get; } = name;
    public string Route { get; } = route;

    public static List<InternalLink> List { get; } =
    [
        new(AppResources.MenuDemandcalculator, "demandcalculator"),
        new(AppResources.PavementTiles, "demandcalculator/pavement"),
        new(AppResources.BuildingMaterials, "demandcalculator/materials"),
        new(AppResources.Palisades, "demandcalculator/palisades"),
        new(AppResources.AsphaltCalculator, "demandcalculator/asphalt"),
        new(AppResources.MenuSoilmanagement, "soil/page"),
        new(AppResources.MenuFormulary, "formulary"),
        new(AppResources.AngleConversion, "formulary/angleconversion"),
        new(AppResources.MenuInformations, "compactorinfo"),
        new(AppResources.MenuCalculator, "calculator"),
        new(AppResources.Settings, "settings"),
    ];
}
