using System.Windows.Media;

namespace MuSNATProcessAnalyzerGUI.Helper
{
    internal static class Palette
    {
        // Colors that are distinct to as many types of color blindness as possible
        public static readonly Color[] Colors =
        {
            Color.FromRgb(230, 25, 75), // red
            Color.FromRgb(60, 180, 75), // green
            Color.FromRgb(255, 225, 25), // yellow
            Color.FromRgb(0, 130, 200), // blue
            Color.FromRgb(245, 130, 48), // orange
            Color.FromRgb(145, 30, 180), // purple
            Color.FromRgb(70, 240, 240), // cyan
            Color.FromRgb(240, 50, 230), // magenta
            Color.FromRgb(210, 245, 60), // lime
            Color.FromRgb(250, 190, 190), // pink
            Color.FromRgb(0, 128, 128), // teal
            Color.FromRgb(230, 190, 255), // lavender
            Color.FromRgb(170, 110, 40), // brown
            Color.FromRgb(255, 250, 200), // beige
            Color.FromRgb(128, 0, 0), // maroon
            Color.FromRgb(170, 255, 195), // mint
            Color.FromRgb(128, 128, 0), // olive
            Color.FromRgb(255, 215, 180), // apricot
            Color.FromRgb(0, 0, 128), // navy
        };
    }
}
