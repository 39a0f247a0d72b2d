/*
 * Plain pair of double values, GpsSec and GpsWeek, without behavior.
 */
namespace MuSNATProcessAnalyzerGUI.Models
{
    public class T0 
    {
        public double GpsSec { get; set; }
        public double GpsWeek { get; set; }
    }
}
