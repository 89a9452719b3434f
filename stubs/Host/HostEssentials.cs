// Stand-in for the Windows platform host: what the platform gives MAUI Essentials (preferences in a JSON
// file, app and device info, app actions, browser, launcher, file system), installed through MAUI's
// internal setters.
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace Torvovex.Host;

static class HostEssentials
{
    /// <summary>Installs every stand-in; <paramref name="print"/> receives what browser and launcher open.</summary>
    public static HostAppActions Install(string dataFolder, Assembly app, Action<string> print)
    {
        Directory.CreateDirectory(dataFolder);
        var actions = new HostAppActions();
        Set(typeof(Preferences), "SetDefault", new HostPreferences(Path.Combine(dataFolder, "preferences.json")));
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo(app.GetName().Version?.ToString() ?? "1.0.0.0"));
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(AppActions), "SetCurrent", actions);
        Set(typeof(Browser), "SetDefault", new HostLauncher(print));
        Set(typeof(Launcher), "SetDefault", new HostLauncher(print));
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem(dataFolder));
        return actions;
    }

    static void Set(Type type, string setter, object value) =>
        type.GetMethod(setter, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)!.Invoke(null, [value]);
}

/// <summary>Preferences kept in one JSON file, written on each change.</summary>
sealed class HostPreferences(string file) : IPreferences
{
    static readonly JsonSerializerOptions options = new() { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly Dictionary<string, string> values = File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new() : new();

    static string Key(string key, string? sharedName) => sharedName == null ? key : sharedName + "/" + key;

    public bool ContainsKey(string key, string? sharedName = null) { lock (values) return values.ContainsKey(Key(key, sharedName)); }

    public void Remove(string key, string? sharedName = null) { lock (values) { values.Remove(Key(key, sharedName)); Save(); } }

    public void Clear(string? sharedName = null)
    {
        lock (values)
        {
            foreach (var key in values.Keys.Where(k => sharedName == null ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
                values.Remove(key);
            Save();
        }
    }

    public void Set<T>(string key, T value, string? sharedName = null)
    {
        lock (values)
        {
            if (value == null) values.Remove(Key(key, sharedName));
            else values[Key(key, sharedName)] = value switch
            {
                DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
                _ => Convert.ToString(value, CultureInfo.InvariantCulture)!,
            };
            Save();
        }
    }

    public T Get<T>(string key, T defaultValue, string? sharedName = null)
    {
        lock (values)
        {
            if (!values.TryGetValue(Key(key, sharedName), out var text)) return defaultValue;
            try
            {
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(DateTime)) return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
                if (type == typeof(DateTimeOffset)) return (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
                return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException) { return defaultValue; }
        }
    }

    void Save()
    {
        File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(values, options));
        File.Move(file + ".tmp", file, true);
    }
}

sealed class HostAppInfo(string version) : IAppInfo
{
    public string PackageName => "Torvovex";
    public string Name => "Torvovex";
    public string VersionString => version;
    public Version Version => Version.Parse(version);
    public string BuildString => "1";
    /// <summary>
    /// The theme is fixed at Light here, whereas MAUI's AppInfo reports the system's current app
    /// theme.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Unpackaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    /// <summary>
    /// ShowSettingsUI does nothing in this stub, unlike MAUI on Windows, which opens the system
    /// settings for the app.
    /// </summary>
    public void ShowSettingsUI() { }
}

sealed class HostDeviceInfo : IDeviceInfo
{
    public string Model => "Host";
    public string Manufacturer => "Torvovex";
    public string Name => Environment.MachineName;
    /// <summary>
    /// The OS version is fixed here whatever Windows runs, unlike MAUI's DeviceInfo, which reports
    /// the running version.
    /// </summary>
    public string VersionString => "10.0.19041.0";
    public Version Version => new(10, 0, 19041, 0);
    public DevicePlatform Platform => DevicePlatform.WinUI;
    public DeviceIdiom Idiom => DeviceIdiom.Desktop;
    public DeviceType DeviceType => DeviceType.Physical;
}

/// <summary>Keeps the list given to SetAsync; <see cref="Fire"/> plays the jump list.</summary>
sealed class HostAppActions : IAppActions
{
    public List<AppAction> Actions { get; private set; } = new();
    public bool IsSupported => true;
    public event EventHandler<AppActionEventArgs>? AppActionActivated;
    public Task<IEnumerable<AppAction>> GetAsync() => Task.FromResult<IEnumerable<AppAction>>(Actions.ToList());
    public Task SetAsync(IEnumerable<AppAction> actions) { Actions = actions.ToList(); return Task.CompletedTask; }

    public bool Fire(string id)
    {
        var action = Actions.FirstOrDefault(a => a.Id == id);
        if (action == null) return false;
        AppActionActivated?.Invoke(null, new AppActionEventArgs(action));
        return true;
    }
}

/// <summary>Browser and launcher: print what they would open.</summary>
sealed class HostLauncher(Action<string> print) : IBrowser, ILauncher
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Open(uri);
    /// <summary>
    /// CanOpenAsync answers true for any URI, and every open call only prints its target and
    /// reports success, whereas MAUI's browser and launcher hand the URI to Windows, which may fail
    /// or refuse it.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> OpenAsync(Uri uri) => Open(uri);
    public Task<bool> TryOpenAsync(Uri uri) => Open(uri);

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        var path = request.File?.FullPath ?? "";
        print($"Öffne: {path} ({(File.Exists(path) ? new FileInfo(path).Length : 0)} Bytes)");
        return Task.FromResult(true);
    }

    Task<bool> Open(Uri uri)
    {
        print("Öffne: " + uri.OriginalString);
        return Task.FromResult(true);
    }
}

sealed class HostFileSystem(string dataFolder) : IFileSystem
{
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
    public string AppDataDirectory => dataFolder;
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}
