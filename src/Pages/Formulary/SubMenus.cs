/*
 * Defines the formulary's sub-menu pages as SubMenu subclasses. Each passes a localized title and
 * a fixed list of items, and each item pairs a localized name with an image file and the route
 * segment it opens. The classes hold no logic of their own, so adding a shape means adding one
 * item to the matching list.
 */
using Torvovex.Translation;

namespace Torvovex.Pages.Formulary;

// The four sub-menus of the formulary. The routes are relative: Shell finds e.g.
// "formulary/squares/square" from the page at "formulary/squares".

public class Squares() : SubMenu(AppResources.FormularySquares,
[
    new() { Name = AppResources.FormularySquare, Image = "quadrat.png", Url = "square" },
    new() { Name = AppResources.FormularyRectangle, Image = "rechteck.png", Url = "rectangle" },
    new() { Name = AppResources.FormularyParallelogram, Image = "parallelogramm.png", Url = "parallelogram" },
    new() { Name = AppResources.FormularyRhombus, Image = "raute.png", Url = "rhombus" },
]);

/// <summary>
/// Five triangle kinds, passed to SubMenu in this order: right-angled, acute, obtuse, equilateral
/// and isosceles. Each Url is only the last segment of the route.
/// </summary>
public class Triangles() : SubMenu(AppResources.FormularyTriangles,
[
    new() { Name = AppResources.FormularyRightangled, Image = "dreieck_rechtwinklig.png", Url = "rightangled" },
    new() { Name = AppResources.FormularyAcutetriangle, Image = "dreieck_spitzwinklig.png", Url = "acutetriangle" },
    new() { Name = AppResources.FormularyObtusetriangle, Image = "dreieck_stumpfwinklig.png", Url = "obtusetriangle" },
    new() { Name = AppResources.FormularyEquilateraltriangle, Image = "dreieck_gleichseitig.png", Url = "equilateraltriangle" },
    new() { Name = AppResources.FormularyIsoscelestriangle, Image = "dreieck_gleichschenklig.png", Url = "isoscelestriangle" },
]);

/// <summary>
/// Circle section and circle segment are separate items with their own images and the routes
/// circlesection and circlesegment.
/// </summary>
public class Circles() : SubMenu(AppResources.FormularyCircles,
[
    new() { Name = AppResources.FormularyCircle, Image = "kreis.png", Url = "circle" },
    new() { Name = AppResources.FormularyCircleSection, Image = "kreisausschnitt.png", Url = "circlesection" },
    new() { Name = AppResources.FormularyCircleSegment, Image = "kreisabschnitt.png", Url = "circlesegment" },
    new() { Name = AppResources.FormularyEllipse, Image = "ellipse.png", Url = "ellipse" },
]);

/// <summary>
/// At seven items, this is the longest of the four lists. The truncated cone and truncated pyramid
/// each get their own route and image rather than sharing one with the cone or pyramid.
/// </summary>
public class Bodies() : SubMenu(AppResources.FormularyBodies,
[
    new() { Name = AppResources.FormularyCube, Image = "wurfel.png", Url = "cube" },
    new() { Name = AppResources.FormularyCuboid, Image = "quader.png", Url = "cuboid" },
    new() { Name = AppResources.FormularyCylinder, Image = "zylinder.png", Url = "cylinder" },
    new() { Name = AppResources.FormularyCone, Image = "kegel.png", Url = "cone" },
    new() { Name = AppResources.FormularyPyramid, Image = "pyramide.png", Url = "pyramid" },
    new() { Name = AppResources.FormularyTruncatedCone, Image = "kegelstumpf.png", Url = "truncatedcone" },
    new() { Name = AppResources.FormularyTruncatedPyramid, Image = "pyramidenstumpf.png", Url = "truncatedpyramid" },
]);
