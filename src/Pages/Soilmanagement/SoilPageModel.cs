/*
 * Shows MicrowaveTest over the current page and copies any returned water value into CurrentWater.
 */
using Torvovex.Base.Models;
using System;
using System.Threading.Tasks;

namespace Torvovex.Pages.Soilmanagement;

public class SoilPageModel : AbstractSoilPageModel
{
    public override async Task openMicrowaveTest()
    {
        double? tempCurrentWater = await MicrowaveTest.Show(AppShell.CurrentPage);
        // A null result leaves the previous CurrentWater unchanged.
        if (tempCurrentWater != null) CurrentWater = tempCurrentWater;
    }
}
