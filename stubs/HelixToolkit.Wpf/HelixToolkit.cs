// Stand-in for the parts of the HelixToolkit.Core.Wpf package that SurfacePlot calls, only so the WPF code
// compiles where that package is not served. It is a plain stand-in of a 3D renderer: the builders return empty
// geometry and the viewport draws nothing. Windows builds use the real package.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf", "HelixToolkit.Wpf")]

namespace HelixToolkit.Wpf
{
    public class MeshBuilder
    {
        public void AddCylinder(Point3D p1, Point3D p2, double diameter, int thetaDiv) { }

        public void AddBoundingBox(Rect3D boundingBox, double diameter) { }

        public void AddRectangularMesh(Point3D[,] points, Point[,] texCoords) { }

        public MeshGeometry3D ToMesh() => new MeshGeometry3D();
    }

    public static class Materials
    {
        public static readonly Material Black = new DiffuseMaterial(Brushes.Black);
    }

    public static class MaterialHelper
    {
        public static Material CreateMaterial(Brush brush, double specularPower, byte ambient, bool freeze) => new DiffuseMaterial(brush);
    }

    public static class TextCreator
    {
        public static GeometryModel3D CreateTextLabelModel3D(string text, Brush textColor, bool bothSides, double height,
            Point3D center, Vector3D textDirection, Vector3D updirection) => new GeometryModel3D();
    }

    [ContentProperty(nameof(Children))]
    public class HelixViewport3D : Control
    {
        public ObservableCollection<Visual3D> Children { get; } = new ObservableCollection<Visual3D>();

        public bool ZoomExtentsWhenLoaded { get; set; }
    }
}
