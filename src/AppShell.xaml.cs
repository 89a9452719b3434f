/*
 * Registers the Shell routes for each page reached by route-based navigation, and exposes static
 * shortcuts to the running shell's navigation stack and displayed page. Each route string is bound
 * to a page type here at construction. A route must therefore be registered before any GoToAsync
 * call names it. The slash-separated names group pages under their menus.
 */
using CommunityToolkit.Maui.Behaviors;

using Microsoft.Maui.Controls;

using Torvovex.Dialog;
using Torvovex.Pages;
using Torvovex.Pages.DemandCalculator;
using Torvovex.Pages.Formulary;
using Torvovex.Pages.Soilmanagement;

using Torvovex.Translation;

namespace Torvovex;

public partial class AppShell : Shell
{
    /// <summary>
    /// Static, so code without a page reference, such as the platform services, can reach the
    /// current shell's navigation stack. It reads Shell.Current on each access, so it only works
    /// once a shell exists.
    /// </summary>
    public static INavigation Navigation => Shell.Current.Navigation;
    /// <summary>
    /// The page currently shown; the dialog service displays its alerts and prompts over it.
    /// </summary>
    public static Page CurrentPage => Shell.Current.CurrentPage;
    public AppShell()
    {
        // Loads the XAML-defined shell structure before any route is registered.
        InitializeComponent();

        // Shell creates the mapped page type when a navigation call names this route string.
        // Nested names such as settings/license keep a subpage under its menu's prefix.
        Routing.RegisterRoute("settings", typeof(Settings));
        Routing.RegisterRoute("settings/license", typeof(License));

        Routing.RegisterRoute("demandcalculator", typeof(DemandCalculatorMenu));
        Routing.RegisterRoute("demandcalculator/pavement", typeof(PavementTiles));
        Routing.RegisterRoute("demandcalculator/materials", typeof(BuildingMaterials));
        Routing.RegisterRoute("demandcalculator/palisades", typeof(Palisades));
        Routing.RegisterRoute("demandcalculator/asphalt", typeof(AsphaltCalculator));

        Routing.RegisterRoute("soil/advertising", typeof(LabAdvertising));
        Routing.RegisterRoute("soil/page", typeof(SoilPage));

        Routing.RegisterRoute("shortcuts", typeof(Shortcuts));

        Routing.RegisterRoute("compactorinfo", typeof(CompactorInfo));

        // Written with its namespace because Pages.Calculator is not among the using directives.
        Routing.RegisterRoute("calculator", typeof(Pages.Calculator.CalculatorPage));

        Routing.RegisterRoute("formulary", typeof(FormularyMenu));
        Routing.RegisterRoute("formulary/gradient", typeof(Gradient));
        Routing.RegisterRoute("formulary/pythagoras", typeof(Pythagoras));
        Routing.RegisterRoute("formulary/angleconversion", typeof(AngleConversionPage));

        // Geometry pages sit three levels deep: the formulary menu, then a shape-family menu such
        // as squares, then the shape page itself.
        Routing.RegisterRoute("formulary/squares", typeof(Squares));
        Routing.RegisterRoute("formulary/squares/square", typeof(Square));
        Routing.RegisterRoute("formulary/squares/rectangle", typeof(Rectangle));

        Routing.RegisterRoute("formulary/squares/parallelogram", typeof(Parallelogram));
        Routing.RegisterRoute("formulary/squares/rhombus", typeof(Rhombus));

        Routing.RegisterRoute("formulary/triangles", typeof(Triangles));
        Routing.RegisterRoute("formulary/triangles/rightangled", typeof(Rightangled));
        Routing.RegisterRoute("formulary/triangles/acutetriangle", typeof(Acutetriangle));
        Routing.RegisterRoute("formulary/triangles/obtusetriangle", typeof(Obtusetriangle));
        Routing.RegisterRoute("formulary/triangles/equilateraltriangle", typeof(Equilateraltriangle));
        Routing.RegisterRoute("formulary/triangles/isoscelestriangle", typeof(Isoscelestriangle));

        Routing.RegisterRoute("formulary/circles", typeof(Circles));
        Routing.RegisterRoute("formulary/circles/circle", typeof(Circle));
        Routing.RegisterRoute("formulary/circles/circlesection", typeof(CircleSection));
        Routing.RegisterRoute("formulary/circles/circlesegment", typeof(CircleSegment));
        Routing.RegisterRoute("formulary/circles/ellipse", typeof(Ellipse));

        Routing.RegisterRoute("formulary/bodies", typeof(Bodies));
        Routing.RegisterRoute("formulary/bodies/cube", typeof(Cube));
        Routing.RegisterRoute("formulary/bodies/cuboid", typeof(Cuboid));
        Routing.RegisterRoute("formulary/bodies/cylinder", typeof(Cylinder));
        Routing.RegisterRoute("formulary/bodies/cone", typeof(Cone));
        Routing.RegisterRoute("formulary/bodies/pyramid", typeof(Pyramid));
        Routing.RegisterRoute("formulary/bodies/truncatedcone", typeof(TruncatedCone));
        Routing.RegisterRoute("formulary/bodies/truncatedpyramid", typeof(TruncatedPyramid));
    }
}
