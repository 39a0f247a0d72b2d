using MuSNATProcessAnalyzerGUI.Models;

namespace MuSNATProcessAnalyzerGUI
{
    /// <summary>
    /// Holds the program's one AppConfiguration, which the views that build their own view models
    /// share.
    /// </summary>
    public static class AppContext
    {
        public static AppConfiguration Configuration { get; } = new AppConfiguration();
    }
}
