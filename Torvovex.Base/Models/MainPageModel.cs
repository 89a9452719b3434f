using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Base;

namespace Torvovex.Base.Models;

/// <summary>
/// The main page's tiles and menu entries; each opens its area.
/// </summary>
public partial class MainPageModel : ObservableObject
{
    [RelayCommand]
    private async Task OpenDemandCalculator() => await PlatformService.Navigation.GoTo("demandcalculator");

    /// <summary>
    /// The advert page shows until the user chose "do not show again".
    /// </summary>
    [RelayCommand]
    private async Task OpenSoilmanagement() =>
        await PlatformService.Navigation.GoTo(AppSettings.Current.HideLabAdvertising ? "soil/page" : "soil/advertising");

    [RelayCommand]
    private async Task OpenFormulary() => await PlatformService.Navigation.GoTo("formulary");

    [RelayCommand]
    private async Task OpenShortcuts() => await PlatformService.Navigation.GoTo("shortcuts");

    [RelayCommand]
    private async Task OpenCompactorInfo() => await PlatformService.Navigation.GoTo("compactorinfo");

    [RelayCommand]
    private async Task OpenCalculator() => await PlatformService.Navigation.GoTo("calculator");

    [RelayCommand]
    private async Task OpenSettings() => await PlatformService.Navigation.GoTo("settings");

    [RelayCommand]
    private async Task OpenOnlineHelp() => await PlatformService.Navigation.OpenExternal(AppSettings.OnlineHelpURL);
}
