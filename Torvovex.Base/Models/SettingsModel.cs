/*
 * Backs the settings page. Each command shows a dialog or editor through PlatformService. It
 * writes the choice into AppSettings.Current and saves it. Data-list editing works on a copy and
 * fills the shared collection back in place. A reset clears stored preferences, the in-memory
 * settings and the shortcuts.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Torvovex.Translation;

namespace Torvovex.Base.Models;

/// <summary>
/// The settings page: every change is stored in AppSettings.Current and saved at once.
/// </summary>
public partial class SettingsModel : ObservableObject
{
    /// <summary>
    /// The rounding choice offers 0 up to this many decimal places.
    /// </summary>
    private const int MaxDecimalPlaces = 6;

    [ObservableProperty]
    private string appVersion = "";

    public string Copyright => AppResources.Copyright;

    /// <summary>
    /// The version load runs without being awaited; AppVersion starts empty and is filled when both
    /// values arrive.
    /// </summary>
    public SettingsModel() => _ = LoadVersion();

    private async Task LoadVersion() =>
        AppVersion = string.Format(CultureInfo.CurrentCulture, AppResources.VersionBuild,
            await PlatformService.Info.AppVersion(), await PlatformService.Info.BuildNumber());

    [RelayCommand]
    private async Task ChangeRound()
    {
        // Builds the texts "0" to "6" in order, so a chosen index equals the number of decimal
        // places.
        var list = Enumerable.Range(0, MaxDecimalPlaces + 1).Select(i => i.ToString(CultureInfo.CurrentCulture)).ToArray();
        var choice = await PlatformService.Dialog.Choice(AppResources.DecimalPlaces, list, AppResources.Cancel, AppSettings.Current.DecimalPlaces);
        // A result of -1 means the dialog was cancelled, and nothing changes or is saved.
        if (choice != -1)
        {
            AppSettings.Current.DecimalPlaces = choice;
            await AppSettings.Current.Save();
        }
    }

    [RelayCommand]
    private async Task ChangeInputMethod()
    {
        // This order matches the enum InputMethod, so casting the current value preselects the
        // right entry.
        string[] list = [AppResources.Keyboard, AppResources.MenuCalculator];
        var choice = await PlatformService.Dialog.Choice(AppResources.InputMethod, list, AppResources.Cancel, (int)AppSettings.Current.InputMethod);
        if (choice != -1)
        {
            // Index 1 maps to the numerical keyboard; any other chosen index maps to the plain
            // keyboard.
            AppSettings.Current.InputMethod = choice == 1 ? InputMethod.NumericalKeyboard : InputMethod.Keyboard;
            await AppSettings.Current.Save();
        }
    }

    [RelayCommand]
    private async Task ChangeLengthUnit()
    {
        // The selector's returned index is stored as the unit and saved, with no cancel check as
        // in the choice dialogs.
        AppSettings.Current.LengthUnit = await PlatformService.Dialog.UnitSelector(AppResources.Length, Unit.Lengths, AppSettings.Current.LengthUnit);
        await AppSettings.Current.Save();
    }

    [RelayCommand]
    private async Task ChangeWeightUnit()
    {
        AppSettings.Current.WeightUnit = await PlatformService.Dialog.UnitSelector(AppResources.Weight, Unit.Weights, AppSettings.Current.WeightUnit);
        await AppSettings.Current.Save();
    }

    [RelayCommand]
    private async Task ChangeAngleUnit()
    {
        AppSettings.Current.AngleUnit = await PlatformService.Dialog.UnitSelector(AppResources.Angle, Unit.Angles, AppSettings.Current.AngleUnit);
        await AppSettings.Current.Save();
    }

    /// <summary>
    /// Opens the list editor on a copy of the list; what comes back replaces the list's content
    /// (kept as the same collection) and is saved. Null means the editor was left unsaved.
    /// </summary>
    private static async Task EditList<T>(ObservableCollection<T> list) where T : DataSet
    {
        // The spread copies the items into a new list. The editor's changes stay off the shared
        // collection until they come back here.
        var result = await PlatformService.Navigation.EditObject<List<DataSet>>([.. list]);
        if (result == null)
        {
            return;
        }
        // The collection is cleared and refilled rather than replaced, so pages bound to it, such
        // as the palisade and paving lists, keep working on the same instance.
        list.Clear();
        // OfType drops any returned item that isn't a T.
        foreach (var item in result.OfType<T>())
        {
            list.Add(item);
        }
        await AppSettings.Current.Save();
    }

    [RelayCommand]
    private Task EditBlockData() => EditList(AppSettings.Current.BlockDatas);

    [RelayCommand]
    private Task EditStoneData() => EditList(AppSettings.Current.StoneDatas);

    [RelayCommand]
    private Task EditGravelData() => EditList(AppSettings.Current.GravelDatas);

    [RelayCommand]
    private Task EditSandData() => EditList(AppSettings.Current.SandDatas);

    [RelayCommand]
    private Task EditClayData() => EditList(AppSettings.Current.ClayDatas);

    [RelayCommand]
    private Task EditOtherData() => EditList(AppSettings.Current.OtherDatas);

    [RelayCommand]
    private Task EditPavingData() => EditList(AppSettings.Current.PavingDatas);

    [RelayCommand]
    private Task EditPalisadeData() => EditList(AppSettings.Current.PalisadeDatas);

    [RelayCommand]
    private Task EditAsphaltData() => EditList(AppSettings.Current.AsphaltDatas);

    [RelayCommand]
    private Task EditBinderData() => EditList(AppSettings.Current.BinderDatas);

    [RelayCommand]
    private async Task OpenOnlineHelp() => await PlatformService.Navigation.OpenExternal(AppSettings.OnlineHelpURL);

    [RelayCommand]
    private async Task OpenLicense() => await PlatformService.Navigation.GoTo("license");

    [RelayCommand]
    private async Task ResetAppSettings()
    {
        // Only a confirmed alert resets; the stored preferences go first, then the in-memory
        // settings, then the shortcuts.
        if (await PlatformService.Dialog.Alert(AppResources.ResetApp, AppResources.ResetAppQuestion, AppResources.Yes, AppResources.No))
        {
            await PlatformService.Preference.Reset();
            AppSettings.Current.Reset();
            ShortcutData.Current.Clear();
        }
    }
}
