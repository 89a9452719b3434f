/*
 * Supplies the abstract building-materials model with its two dialogs: one edits a data set, the
 * other picks a material starting from the current selection.
 */
using CommunityToolkit.Mvvm.Input;
using Torvovex.Dialog;
using Torvovex.Base.Models;
using Torvovex.Base;
using Torvovex.Components;

namespace Torvovex.Pages.DemandCalculator;

public class BuildingMaterialsModel : AbstractBuildingMaterialsModel
{
    public override async Task<DataSet?> editData(DataSet? data) => await EditData.Show(data, false);

    public override async Task<MaterialData?> openSelectMaterial(MaterialData? selected) => await Dialog.BaustoffeList.Show(selected);
}
