using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// The advert for the mobile soil lab shown before the soil page.
/// </summary>
public partial class LabAdvertisingModel : ObservableObject
{
    [ObservableProperty]
    private bool notAgain;

    [RelayCommand]
    private Task MoreInfo() => PlatformService.Navigation.OpenExternal(AppSettings.SoilLabURL);

    /// <summary>
    /// Keeps "do not show again" and replaces the advert with the soil page.
    /// </summary>
    [RelayCommand]
    private async Task Next()
    {
        AppSettings.Current.HideLabAdvertising = NotAgain;
        await AppSettings.Current.Save();
        await PlatformService.Navigation.Replace("soil/page");
    }
}
