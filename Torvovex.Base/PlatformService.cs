/*
 * Holds the four platform services in static properties and declares their interfaces and two
 * enums. The shared models call dialogs, navigation, preferences and app info only through these
 * properties.
 */
namespace Torvovex.Base;

/// <summary>
/// The shared code reaches storage, app information, dialogs and navigation only through these
/// services; the app assigns them at start (see MauiProgram).
/// </summary>
public static class PlatformService
{
    /// <summary>
    /// Each property stays null until assigned, so any use before that fails.
    /// </summary>
    public static IPreferenceService Preference { get; set; } = null!;
    public static IInfoService Info { get; set; } = null!;
    public static IDialogService Dialog { get; set; } = null!;
    public static INavigationService Navigation { get; set; } = null!;
}

public interface IPreferenceService
{
    Task<string> Get(string key);
    Task<bool> Has(string key);
    Task Reset();
    Task Set(string key, string value);
}

public interface IInfoService
{
    Task<string> AppVersion();
    Task<string> BuildNumber();
    Task<bool> HasTouchscreen();
}

public interface IDialogService
{
    Task<bool> Alert(string title, string message, string accept, string? cancel = null);
    /// <summary>
    /// Callers treat -1 as a cancel; selected preselects an entry by index, and -1 preselects none.
    /// </summary>
    Task<int> Choice(string title, string[] list, string? cancel = null, int selected = -1);
    Task<string> Prompt(
        string title,
        string message,
        string accept,
        string? cancel = null,
        string? placeholder = null,
        int maxLength = -1,
        KeyboardLayout keyboard = KeyboardLayout.Text,
        string? initialValue = "");
    /// <summary>
    /// Returns the chosen unit's index in units; callers store it directly as the unit setting.
    /// </summary>
    Task<int> UnitSelector(string title, List<Unit> units, int selected, string? cancel = null);
}

public interface INavigationService
{
    Task GoBack();
    Task GoTo(string uri);
    Task Replace(string uri);
    Task OpenExternal(string uri, bool mini = false);
    Task OpenFile(Stream data, string title);
    /// <summary>
    /// Callers treat null as an editor left without saving; a null obj asks for a new object.
    /// </summary>
    Task<T?> EditObject<T>(T obj);
}

public enum KeyboardLayout
{
    Text,
    Numeric,
}

/// <summary>
/// SettingsModel casts this enum to int as a dialog index, so the member order must match the
/// dialog list.
/// </summary>
public enum InputMethod
{
    Keyboard,
    NumericalKeyboard,
}
