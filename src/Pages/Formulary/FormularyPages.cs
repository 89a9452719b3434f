/*
 * Defines one page class per formula topic, each a FormularyPage subclass whose only code is a
 * parameterless constructor. Each constructor passes the base constructor a newly created model of
 * the matching name and an image file name. Every page instance builds its own model object, so
 * two pages of the same type share no model through this code.
 */
using Torvovex.Base.Models.Formulary;
using Torvovex.Pages;

namespace Torvovex.Pages.Formulary
{
    public class Pythagoras : FormularyPage
    {
        /// <summary>
        /// The image name is a plain string literal, so nothing checks at compile time that it
        /// matches a bundled file.
        /// </summary>
        public Pythagoras() : base(new PythagorasModel(), "pythagoras.png") { }
    }

    public class Gradient : FormularyPage
    {
        public Gradient() : base(new GradientModel(), "steigungsdreieck.png") { }
    }

    // Vierecke
    public class Square : FormularyPage
    {
        /// <summary>
        /// Adding a page for another shape needs only a subclass like these that passes its own
        /// model and image name.
        /// </summary>
        public Square() : base(new SquareModel(), "quadrat.png") { }
    }

    public class Rectangle : FormularyPage
    {
        public Rectangle() : base(new RectangleModel(), "rechteck.png") { }
    }

    public class Parallelogram : FormularyPage
    {
        public Parallelogram() : base(new ParallelogramModel(), "parallelogramm.png") { }
    }

    public class Rhombus : FormularyPage
    {
        public Rhombus() : base(new RhombusModel(), "raute.png") { }
    }

    // Dreiecke
    public class Rightangled : FormularyPage
    {
        public Rightangled() : base(new RightangledModel(), "dreieck_rechtwinklig.png") { }
    }

    public class Acutetriangle : FormularyPage
    {
        public Acutetriangle() : base(new AcutetriangleModel(), "dreieck_spitzwinklig.png") { }
    }

    public class Obtusetriangle : FormularyPage
    {
        public Obtusetriangle() : base(new ObtusetriangleModel(), "dreieck_stumpfwinklig.png") { }
    }

    public class Equilateraltriangle : FormularyPage
    {
        public Equilateraltriangle() : base(new EquilateraltriangleModel(), "dreieck_gleichseitig.png") { }
    }

    public class Isoscelestriangle : FormularyPage
    {
        public Isoscelestriangle() : base(new IsoscelestriangleModel(), "dreieck_gleichschenklig.png") { }
    }

    // Kreise
    public class Circle : FormularyPage
    {
        /// <summary>
        /// The image name is independent of the class name, so renaming a class leaves the image it
        /// passes unchanged.
        /// </summary>
        public Circle() : base(new CircleModel(), "kreis.png") { }
    }

    public class CircleSection : FormularyPage
    {
        public CircleSection() : base(new CircleSectionModel(), "kreisausschnitt.png") { }
    }

    public class CircleSegment : FormularyPage
    {
        public CircleSegment() : base(new CircleSegmentModel(), "kreisabschnitt.png") { }
    }

    public class Ellipse : FormularyPage
    {
        public Ellipse() : base(new EllipseModel(), "ellipse.png") { }
    }

    // Körper
    public class Cube : FormularyPage
    {
        public Cube() : base(new CubeModel(), "wurfel.png") { }
    }

    public class Cuboid : FormularyPage
    {
        public Cuboid() : base(new CuboidModel(), "quader.png") { }
    }

    public class Cylinder : FormularyPage
    {
        public Cylinder() : base(new CylinderModel(), "zylinder.png") { }
    }

    public class Cone : FormularyPage
    {
        public Cone() : base(new ConeModel(), "kegel.png") { }
    }

    public class Pyramid : FormularyPage
    {
        public Pyramid() : base(new PyramidModel(), "pyramide.png") { }
    }

    public class TruncatedCone : FormularyPage
    {
        public TruncatedCone() : base(new TruncatedConeModel(), "kegelstumpf.png") { }
    }

    public class TruncatedPyramid : FormularyPage
    {
        /// <summary>
        /// Like every class here, this constructor takes no parameters, so the page can be created
        /// with new() and gets its model and image only from this line.
        /// </summary>
        public TruncatedPyramid() : base(new TruncatedPyramidModel(), "pyramidenstumpf.png") { }
    }
}
