using CommunityToolkit.Mvvm.Input;

namespace Torvovex.Base.Models;

/// <summary>
/// The formulary menu: each tile opens a formula page or a sub-menu (routes in AppShell).
/// </summary>
public partial class FormularyModel
{
    [RelayCommand]
    private Task OpenGradient() => PlatformService.Navigation.GoTo("gradient");

    [RelayCommand]
    private Task OpenSquares() => PlatformService.Navigation.GoTo("squares");

    [RelayCommand]
    private Task OpenTriangles() => PlatformService.Navigation.GoTo("triangles");

    [RelayCommand]
    private Task OpenCircles() => PlatformService.Navigation.GoTo("circles");

    [RelayCommand]
    private Task OpenBodies() => PlatformService.Navigation.GoTo("bodies");

    [RelayCommand]
    private Task OpenPythagorean() => PlatformService.Navigation.GoTo("pythagoras");

    [RelayCommand]
    private Task OpenAngleConversion() => PlatformService.Navigation.GoTo("angleconversion");
}
