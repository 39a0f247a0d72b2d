// Stand-in for SpicyTaco.AutoGrid's panel, only so the XAML compiles where that package is not
// served. It is a plain Grid that keeps the settings without laying children out by them; Windows
// builds use the real package.
using System.Windows;
using System.Windows.Controls;

namespace AutoGrid
{
    public class AutoGrid : Grid
    {
        public string Columns { get; set; }

        public string Rows { get; set; }

        public Thickness ChildMargin { get; set; }
    }
}
