/*
 * Builds a page that shows one tappable item per supplied entry, and each tap opens that entry's
 * Url through the shared navigation service.
 */
using Torvovex.Base;
using Torvovex.Components;

namespace Torvovex.Pages.Formulary;

public partial class SubMenu : ContentPage
{
  private bool isFunctionRunning = false;
  public SubMenu(string title, List<MenuItemData> menuItems)
  {
    InitializeComponent();
    Title = title;
    foreach (var mItem in menuItems)
    {
      Components.MenuItem item = new Components.MenuItem
      {
        Text = mItem.Name,
        Source = mItem.Image
      };
      item.Tapped += async (s, e) =>
     {
       // All items share one flag, so any tap that arrives while a navigation is still pending is
       // ignored, even on another item.
       if (isFunctionRunning) return;
       isFunctionRunning = true;
       await PlatformService.Navigation.GoTo(mItem.Url);
       isFunctionRunning = false;
     };
      layout.Children.Add(item);
    }
  }
}

public class MenuItemData
{
  public string Name { get; set; } = "";
  public string Image { get; set; } = "";
  public string Url { get; set; } = "";
}
