using System.Globalization;
using Torvovex.Host;

// MAUI's state is global: the tests share one host and run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torvovex.Tests;

/// <summary>
/// The one host of the test run: the app started on first use with a fresh data folder and German
/// numbers. A test drives it with the host's commands, e.g. <c>var page = Host.Run("tap Bedarfsrechner");</c>,
/// and gets back what the host printed, ending with the page in front.
/// </summary>
public static class Host
{
    /// <summary>The data folder (preferences.json, cache) of this test run.</summary>
    public static string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "torvovex-tests-" + Guid.NewGuid().ToString("N")[..8]);

    static readonly Lazy<HostSession> session = new(() =>
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
        Directory.CreateDirectory(DataFolder);
        AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { Directory.Delete(DataFolder, true); } catch (IOException) { } };
        return HostSession.Start([], DataFolder);
    });

    /// <summary>Starts the host when the tests load, so that tests reaching the app directly (e.g. through
    /// <c>Application.Current</c>) find it running whatever test comes first. A failed start is reported by
    /// each test's first Run.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void StartEarly()
    {
        try { _ = session.Value; }
        catch (InvalidOperationException) { }
    }

    /// <summary>What the app showed when it started: the main page.</summary>
    public static string Started => session.Value.StartOutput;

    /// <summary>Runs a host command; <paramref name="answers"/> answer the alerts and prompts it raises.</summary>
    public static string Run(string command, params string[] answers) => session.Value.Run(command, answers);

    /// <summary>Runs on the app's UI thread.</summary>
    public static Task OnUi(Func<Task> action) => Application.Current!.Dispatcher.DispatchAsync(action);

    /// <summary>Presses back twice on the dialog in front, the second time while it is still closing.</summary>
    public static Task BackTwiceOnDialog() => OnUi(() =>
    {
        var dialog = Application.Current!.Windows[0].Navigation.ModalStack[^1];
        dialog.SendBackButtonPressed();
        dialog.SendBackButtonPressed();
        return Task.CompletedTask;
    });

    /// <summary>Goes back until the main page is in front and returns it.</summary>
    public static string Home()
    {
        var page = Run("show");
        for (int i = 0; i < 10 && !(page.Contains("# Torvovex\n") && page.Contains("[Bedarfsrechner]")); i++)
            page = Run("back");
        return page;
    }
}
