/*
 * Connects shared app logic to MAUI: building the app fills the PlatformService slots with
 * implementations for preferences, app info, dialogs and navigation. Preferences store long
 * strings split across up to four keys. Dialogs appear over the shell's current page. Navigation
 * goes through Shell routes or the system launcher and browser.
 */
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Input;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

using Torvovex.Base;
using Torvovex.Translation;
using Torvovex.Dialog;
using Torvovex.Pages;
using CommunityToolkit.Maui;

namespace Torvovex
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp
                .CreateBuilder()
                .UseMauiApp<App>()
                .UseMauiCommunityToolkit();

            PlatformService.Preference = new MauiPreferenceService();
            PlatformService.Info = new MauiInfoService();
            PlatformService.Dialog = new MauiDialogService();
            PlatformService.Navigation = new MauiNavigationService();
            return builder.Build();
        }
    }

    public class MauiPreferenceService : IPreferenceService
    {
        public Task<string> Get(string key)
        {
            // Reassembles a value written by Set, taking the base key first and then the numbered
            // keys in order. Absent keys add an empty string, so an unknown key yields "".
            var value_1 = Preferences.Get(key, "");
            var value_2 = Preferences.Get($"{key}1", "");
            var value_3 = Preferences.Get($"{key}2", "");
            var value_4 = Preferences.Get($"{key}3", "");
            return Task.FromResult(value_1 + value_2 + value_3 + value_4);
        }

        /// <summary>
        /// Checks only the base key, which Set always writes.
        /// </summary>
        public async Task<bool> Has(string key) => await Task.Run(() => Preferences.ContainsKey(key));

        public async Task Reset() => await Task.Run(() => Preferences.Clear());

        public Task Set(string key, string value)
        {
            // Splits the value into 4000-character pieces: piece 0 goes under the key itself,
            // pieces 1 to 3 under key1 to key3. A missing piece stores "", which clears the tail
            // of a longer earlier value. For example, 9000 characters give 4000, 4000, 1000 and
            // "". Characters past 16000 are not stored.
            var chunks = value.Chunk(4000);
            Preferences.Set($"{key}1", string.Join("", chunks.ElementAtOrDefault(1)   ??Array.Empty<char>()));
            Preferences.Set($"{key}2", string.Join("", chunks.ElementAtOrDefault(2)   ??Array.Empty<char>()));
            Preferences.Set($"{key}3", string.Join("", chunks.ElementAtOrDefault(3)   ??Array.Empty<char>()));
            Preferences.Set(key, string.Join("", chunks.ElementAtOrDefault(0) ?? Array.Empty<char>()));
            return Task.CompletedTask;
        }
    }

    public class MauiInfoService : IInfoService
    {
        public async Task<string> AppVersion() =>
            await Task.Run(() => string.Join(".", AppInfo.VersionString.Split(".").Where((_, i) => i < 3)));

        public async Task<string> BuildNumber() => await Task.Run(() => AppInfo.BuildString);

        /// <summary>
        /// Uses the Windows pointer-device API and returns true if any attached pointer device is a
        /// touch device.
        /// </summary>
        public async Task<bool> HasTouchscreen() => await Task.Run(() => PointerDevice.GetPointerDevices().Any(p => p.PointerDeviceType == PointerDeviceType.Touch));
    }

    public class MauiDialogService : IDialogService
    {
        /// <summary>
        /// Without an explicit cancel label the localized Cancel text is used; the result is true
        /// when accept is pressed.
        /// </summary>
        public async Task<bool> Alert(string title, string message, string accept, string? cancel = null) =>
            await AppShell.CurrentPage.DisplayAlertAsync(title, message, accept, cancel ?? AppResources.Cancel);

        public async Task<int> Choice(string title, string[] list, string? cancel = null, int selected = -1) =>
            await RadioList.Show(title, cancel ?? AppResources.Cancel, list, selected);

        /// <summary>
        /// Only the text and numeric layouts map to specific keyboards; any other value falls back
        /// to the default keyboard.
        /// </summary>
        public async Task<string> Prompt(
            string title,
            string message,
            string accept,
            string? cancel = null,
            string? placeholder = null,
            int maxLength = -1,
            KeyboardLayout keyboard = KeyboardLayout.Text,
            string? initialValue = "") =>
            await AppShell.CurrentPage.DisplayPromptAsync(
                title,
                message,
                accept,
                cancel ?? AppResources.Cancel,
                placeholder ?? "",
                maxLength,
                keyboard switch
                {
                    KeyboardLayout.Text => Keyboard.Default,
                    KeyboardLayout.Numeric => Keyboard.Numeric,
                    _ => Keyboard.Default,
                },
                initialValue);

        public async Task<int> UnitSelector(string title, List<Unit> units, int selected, string? cancel = null)
        {
            var list = units.Select(x => x.FormatName()).ToArray();
            // Goes through the PlatformService slot, so whichever dialog service is installed
            // shows the list.
            var output = await PlatformService.Dialog.Choice(title, list, cancel, selected);
            // -1 means the choice was cancelled, so the previous selection is kept: with selected
            // 2, cancelling returns 2.
            return output != -1 ? output : selected;
        }
    }

    public class MauiNavigationService : INavigationService
    {
        public async Task GoBack() => await Shell.Current.GoToAsync("..");

        public async Task GoTo(string uri) => await Shell.Current.GoToAsync(uri);

        /// <summary>
        /// Pops the current page and pushes uri in one navigation, so the new page takes the old
        /// one's place instead of stacking on it.
        /// </summary>
        public async Task Replace(string uri) => await Shell.Current.GoToAsync($"../{uri}");

        public async Task OpenExternal(string uri, bool mini = false)
        {
            if (mini)
            {
                await Browser.OpenAsync(AppSettings.OnlineHelpURL,
                    new BrowserLaunchOptions()
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show,
                    });
            }
            else
            {
                // Hands the uri to the operating system, which opens it in the app registered for
                // it.
                await Launcher.OpenAsync(uri);
            }
        }

        public async Task OpenFile(Stream data, string title)
        {
            // Writes into the app cache under the given title, overwriting any earlier file of
            // that name. The stream is closed before launching so the whole file is on disk when
            // another app opens it.
            var filePath = Path.Combine(FileSystem.CacheDirectory, title);
            var fileStream = File.Open(filePath, FileMode.Create);
            await data.CopyToAsync(fileStream);
            fileStream.Close();
            await Launcher.OpenAsync(new OpenFileRequest(title, new ReadOnlyFile(filePath)));
        }

        public async Task<T?> EditObject<T>(T obj)
        {
            // Dispatches on the exact type argument to the matching edit dialog. A null DataSet or
            // list skips the dialog and returns default. A ShortcutData is passed on even when
            // null. Any other type throws NotSupportedException.
            if(typeof(T).Equals(typeof(DataSet)))
            {
                DataSet? data = (DataSet?)(object?)obj;

                if(data != null)
                {
                    return (T?)(object?)await EditData.Show(data, true);
                }
            }
            else if(typeof(T).Equals(typeof(List<DataSet>)))
            {
                List<DataSet>? data = (List<DataSet>?)(object?)obj;

                if(data != null)
                {
                    return (T?)(object?)await EditDataset.Show(data);
                }
            }
            else if(typeof(T).Equals(typeof(ShortcutData)))
            {
                return (T?)(object?)await EditShortcut.Show((ShortcutData?)(object?)obj);
            }
            else
            {
                throw new NotSupportedException(typeof(T).Name + " is not Supported by PlatformService.EditObject");
            }
            return default;
        }
    }
}
