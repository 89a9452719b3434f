/*
 * Settings page that, when opened with the scrollToDatasets query value set, jumps to the dataset
 * section once navigation to it completes.
 */
using Torvovex.Base.Models;

namespace Torvovex.Pages;

[QueryProperty(nameof(ScrollToDatasets), "scrollToDatasets")]
public partial class Settings : ContentPage
{
    public bool ScrollToDatasets { get; set; }

    public Settings()
    {
        InitializeComponent();

        NavigatedTo += ScrollTo;
    }

    private void ScrollTo(object sender, EventArgs e)
    {
        // Scrolls only while the view is still at the top, so an existing scroll position is left
        // alone.
        if (ScrollToDatasets && scrollView.ScrollY == 0)
        {
            scrollView.ScrollToAsync(datasetSection, ScrollToPosition.Start, false);
        }
    }
}
