/*
 * Switches the page between a side-by-side layout when it is wider than tall and a stacked layout
 * otherwise, re-sizing the two inner stacks to match. The last seen size is cached so the switch
 * runs only when the size changes.
 */
using Torvovex.Base.Models;
using Torvovex.Components;
using Torvovex.Translation;
using Microsoft.Maui.Controls;

namespace Torvovex.Pages;

public partial class CompactorInfo : ContentPage
{
    /// <summary>
    /// NaN never equals any number, so the first size allocation always counts as a change.
    /// </summary>
    double appWidth = Double.NaN;
    double appHeight = Double.NaN;

    public CompactorInfo()
    {
        InitializeComponent();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (width != appWidth || height != appHeight)
        {
            appWidth = width;
            appHeight = height;

            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (appWidth > appHeight)
                {
                    stackMain.Orientation = StackOrientation.Horizontal;
                    // For example, a width of 1100 gives the input stack 500 and the other stack
                    // 550.
                    stackInput.WidthRequest = appWidth / 2.2;
                    stackSchütthöhe.WidthRequest = appWidth / 2.0;
                }
                else
                {
                    stackMain.Orientation = StackOrientation.Vertical;
                    // -1 removes the explicit width request so the layout sizes these stacks
                    // itself again.
                    stackInput.WidthRequest = -1;
                    stackSchütthöhe.WidthRequest = -1;
                }
            });
        }
    }
}
