using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Torvovex.Base;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Windows.AppLifecycle;

namespace Torvovex;

public partial class App : Application
{
    private readonly Task loading;

    public App()
    {
        InitializeComponent();
        // Settings and shortcuts load off the UI thread, and shortcuts are registered only after
        // both loads finish; anything read during startup may still hold defaults.
        loading = Task.Run(async () =>
        {
            await AppSettings.Current.Load();
            await ShortcutData.Load();
            await RegisterShortcuts();
        });
        AppActions.OnAppAction += AppActions_OnAppAction;
        
        // Check launch event
        var eventArgs = AppInstance.GetCurrent().GetActivatedEventArgs();
        // A launch through the ms-calculator protocol opens the calculator page directly.
        if (eventArgs.Kind == ExtendedActivationKind.Protocol)
            if (eventArgs.Data is Windows.ApplicationModel.Activation.ProtocolActivatedEventArgs protocolArgs
                && protocolArgs.Uri.Scheme == "ms-calculator")
                {
                    // The shell exists only once the window is created, so the navigation is
                    // queued behind that and behind the settings' load.
                    Dispatcher.Dispatch(async () =>
                    {
                        await loading;
                        await PlatformService.Navigation.GoTo("calculator");
                    });
                }
    }

    protected override async void OnStart()
    {
        // The launch count is bumped once the stored settings are loaded, then saved in the
        // background without waiting.
        await loading;
        AppSettings.Current.AppOpenTimes += 1;
        _ = Task.Run(AppSettings.Current.Save);
    }

    protected override void OnSleep()
    {
        _ = Task.Run(() => AppSettings.Current.Save());
        _ = Task.Run(ShortcutData.Save);
        _ = Task.Run(RegisterShortcuts);
    }

    /// <summary>
    /// Each shortcut's action id is its index in ShortcutData.Current, written with the invariant
    /// culture so the handler can parse it back the same way. Reordering the list changes which
    /// shortcut an id triggers, so this is re-run on sleep.
    /// </summary>
    public static async Task RegisterShortcuts()
    {
        var list = new List<AppAction>();
        for (int i = 0; i < ShortcutData.Current.Count; i++)
        {
            ShortcutData? item = ShortcutData.Current[i];
            list.Add(new(i.ToString(System.Globalization.CultureInfo.InvariantCulture), item.Name, null, item.Online ? "globe" : "inlink"));
        }

        try
        {
            await AppActions.SetAsync(list);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex); // DEBUG
        }
    }

    private void AppActions_OnAppAction(object? sender, AppActionEventArgs e)
    {
        // If another App instance has become Current, this handler belongs to a stale instance; it
        // unsubscribes itself and drops the event instead of triggering the shortcut twice.
        if (Current != this && Current is App)
        {
            AppActions.OnAppAction -= AppActions_OnAppAction;
            return;
        }
        MainThread.BeginInvokeOnMainThread(async () => await ShortcutData.TriggerShortcut(
            Convert.ToInt32(e.AppAction.Id, System.Globalization.CultureInfo.InvariantCulture)));
    }
 
    protected override Window CreateWindow(IActivationState? activationState)
    {
        var window = new Window(new AppShell())
        {
            Title = AppInfo.Name,
            TitleBar = new TitleBar()
            {
                Title = AppInfo.Name
            },
            Width = 480,
            Height = 768,
            MinimumWidth = 300,
            MinimumHeight = 400
        };

        return window;
    }
}
