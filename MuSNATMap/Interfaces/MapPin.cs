namespace MuSNATMap.Interfaces
{
    /// <summary>
    /// A position shown on the map: where (in degrees), when, and which source it came from (its
    /// Type names the series it is drawn in).
    /// </summary>
    public interface MapPin
    {
        double TimeStamp { get; }
        string Id { get; }
        double Latitude { get; }
        double Longitude { get; }
        double Radius { get; }
        string Type { get; }
    }
}
