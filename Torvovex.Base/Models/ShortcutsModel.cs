/*
 * Lets the user add, edit, remove and open shortcuts in the shared ShortcutData.Current
 * collection. It saves after each change, and it also opens the maker's web channels. Edits happen
 * in the object editor reached through PlatformService. Opening runs the shortcut found by its
 * position in the list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// The user's shortcuts (ShortcutData.Current) and the maker's channels.
/// </summary>
public partial class ShortcutsModel : ObservableObject
{
    public ObservableCollection<ShortcutData> CurrentShortcuts => ShortcutData.Current;

    [RelayCommand]
    private async Task AddNewShortcut()
    {
        // Passing null asks the editor for a new shortcut; a null result means nothing was
        // created.
        var result = await PlatformService.Navigation.EditObject<ShortcutData>(null!);
        if (result != null)
        {
            CurrentShortcuts.Add(result);
            await ShortcutData.Save();
        }
    }

    [RelayCommand]
    private async Task ShortcutEdit(ShortcutData shortcut)
    {
        var result = await PlatformService.Navigation.EditObject(shortcut);
        // The index is looked up after the editor closes. If the shortcut left the list meanwhile,
        // the edit is dropped.
        var index = CurrentShortcuts.IndexOf(shortcut);
        if (result != null && index != -1)
        {
            // Assigning by index puts the edited object in the same position.
            CurrentShortcuts[index] = result;
            await ShortcutData.Save();
        }
    }

    [RelayCommand]
    private async Task ShortcutRemove(ShortcutData shortcut)
    {
        // The list is saved even when the shortcut wasn't in it.
        CurrentShortcuts.Remove(shortcut);
        await ShortcutData.Save();
    }

    [RelayCommand]
    private async Task ShortcutOpen(ShortcutData shortcut)
    {
        var index = CurrentShortcuts.IndexOf(shortcut);
        if (index != -1)
        {
            // The shortcut is triggered by its position, not by the object.
            await ShortcutData.TriggerShortcut(index);
        }
    }

    [RelayCommand]
    private async Task OpenWebsite() => await PlatformService.Navigation.OpenExternal(AppSettings.WebsiteURL);

    [RelayCommand]
    private async Task OpenYoutube() => await PlatformService.Navigation.OpenExternal(AppSettings.YoutubeURL);

    [RelayCommand]
    private async Task OpenInstagram() => await PlatformService.Navigation.OpenExternal(AppSettings.InstagramURL);

    [RelayCommand]
    private async Task OpenFacebook() => await PlatformService.Navigation.OpenExternal(AppSettings.FacebookURL);
}
