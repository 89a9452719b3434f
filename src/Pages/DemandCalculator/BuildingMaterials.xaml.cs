/*
 * A MAUI page whose constructor only builds its XAML-defined content through InitializeComponent.
 */
using Microsoft.Maui.Controls;


namespace Torvovex.Pages.DemandCalculator {
	public partial class BuildingMaterials : ContentPage {
		public BuildingMaterials() {
			InitializeComponent();
		}
	}
}
