using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace Torvovex.Base;

/// <summary>
/// The user's settings and data sets, kept as JSON through PlatformService.Preference.
/// </summary>
public class AppSettings
{
    private const string PreferenceKey = "AppSettings";

    public const string OnlineHelpURL = "https://example.com/hilfe";
    public const string SoilLabURL = "https://example.com/bodenlabor";
    public const string ProductsURL = "https://example.com/produkte";
    public const string WebsiteURL = "https://example.com";
    public const string YoutubeURL = "https://example.com/youtube";
    public const string InstagramURL = "https://example.com/instagram";
    public const string FacebookURL = "https://example.com/facebook";

    public static AppSettings Current { get; } = new();

    public int AppOpenTimes { get; set; }
    public InputMethod InputMethod { get; set; } = InputMethod.Keyboard;
    public int DecimalPlaces { get; set; } = 2;

    /// <summary>
    /// The units the calculators start with, as indices into Unit.Lengths, Unit.Weights and
    /// Unit.Angles.
    /// </summary>
    public int LengthUnit { get; set; } = 3;
    public int WeightUnit { get; set; } = 1;
    public int AngleUnit { get; set; } = 0;

    /// <summary>
    /// The soil density in t/m³ of the soil management page.
    /// </summary>
    public double SoilDensity { get; set; } = 1.8;
    public bool HideLabAdvertising { get; set; }

    public ObservableCollection<MaterialData> BlockDatas { get; set; } =
    [
        new("Granit-Blockstein", 2.8),
        new("Sandstein-Blockstein", 2.3),
        new("Beton-Blockstein", 2.4),
    ];
    public ObservableCollection<MaterialData> StoneDatas { get; set; } =
    [
        new("Bruchsteine", 1.6),
        new("Wasserbausteine", 1.7),
        new("Gabionensteine", 1.6),
    ];
    public ObservableCollection<MaterialData> GravelDatas { get; set; } =
    [
        new("Kies 0/16", 1.9),
        new("Kies 0/32", 1.95),
        new("Kies 2/8", 1.6),
        new("Kies 16/32", 1.6),
    ];
    public ObservableCollection<MaterialData> SandDatas { get; set; } =
    [
        new("Sand 0/2", 1.6),
        new("Brechsand 0/5", 1.7),
    ];
    public ObservableCollection<MaterialData> ClayDatas { get; set; } =
    [
        new("Ton", 1.9),
        new("Lehm", 1.8),
        new("Schluff", 1.7),
    ];
    public ObservableCollection<MaterialData> OtherDatas { get; set; } =
    [
        new("Mutterboden", 1.4),
        new("Schotter 0/45", 2.0),
        new("Recyclingmaterial 0/45", 1.8),
    ];
    public ObservableCollection<PavingData> PavingDatas { get; set; } =
    [
        new("Betonpflaster 8 cm", 180, 50),
        new("Betonpflaster 6 cm", 135, 50),
        new("Granitpflaster 9/11", 270, 80),
    ];
    public ObservableCollection<MaterialData> PalisadeDatas { get; set; } =
    [
        new("Beton-Palisade", 2.4),
        new("Granit-Palisade", 2.7),
    ];
    public ObservableCollection<MaterialData> AsphaltDatas { get; set; } =
    [
        new("Asphaltbeton", 2.4),
        new("Asphalttragschicht", 2.35),
        new("Gussasphalt", 2.5),
    ];
    public ObservableCollection<BinderData> BinderDatas { get; set; } =
    [
        new("Weißfeinkalk", 1.0, 3.0),
        new("Mischbinder 70/30", 0.8, 2.0),
        new("Zement", 0.5, 1.0),
    ];

    /// <summary>
    /// Reads the stored settings into this instance, so that everyone holding Current sees them.
    /// Nothing stored leaves the values as they are.
    /// </summary>
    public async Task Load()
    {
        var json = await PlatformService.Preference.Get(PreferenceKey);
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        CopyFrom(JsonSerializer.Deserialize<AppSettings>(json)!);
    }

    public async Task Save() => await PlatformService.Preference.Set(PreferenceKey, JsonSerializer.Serialize(this));

    /// <summary>
    /// Brings back the defaults into this instance.
    /// </summary>
    public void Reset() => CopyFrom(new AppSettings());

    private void CopyFrom(AppSettings other)
    {
        foreach (var property in typeof(AppSettings).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.CanWrite)
            {
                property.SetValue(this, property.GetValue(other));
            }
        }
    }

    /// <summary>
    /// Rounds to the decimal places set, halves away from zero as the calculator does.
    /// </summary>
    public double Round(double value) => Math.Round(value, DecimalPlaces, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Rounds to the decimal places set and writes the number in the current culture.
    /// </summary>
    public string Format(double value) => Round(value).ToString(CultureInfo.CurrentCulture);

    /// <summary>
    /// Reads a number written in the current culture; empty text or no number gives null.
    /// </summary>
    public static double? Parse(string? text) =>
        double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value) ? value : null;
}
