/*
 * Loads the page's XAML, then removes the help toolbar item on every platform except Android.
 */
using Torvovex.Base.Models;

namespace Torvovex.Pages
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Runs first so toolbarHelp is set before it is removed.
            InitializeComponent();
            if (DeviceInfo.Current.Platform != DevicePlatform.Android)
            {
                ToolbarItems.Remove(toolbarHelp);
            }
        }
    }
}
