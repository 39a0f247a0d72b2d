/*
 * Per-channel plot settings keyed by satellite and receiver id, with observable color and
 * visibility, plus a helper that turns the visible channels into an SQL OR condition.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using MuSNATProcessAnalyzerGUI.Helper;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.Models
{
    /// <summary>
    /// Configuration of the channel, each channel is characterized by 
    /// satellite id and receiver id
    /// </summary>
    public class SatelliteChannelConfiguration : ReactiveUI.ReactiveObject
    {
        /// <summary>
        /// TimeTag stays 0 with this constructor.
        /// </summary>
        public SatelliteChannelConfiguration(int satelliteId, int receiverId, bool isVisible = false)
        {
            SatelliteId = satelliteId;
            ReceiverId = receiverId;
            IsVisible = isVisible;
        }
        
        public SatelliteChannelConfiguration(int satelliteId, int receiverId, double timeTag, bool isVisible = false)
        {
            SatelliteId = satelliteId;
            ReceiverId = receiverId;
            IsVisible = isVisible;
            TimeTag = timeTag;
        }
        public int SatelliteId { get; }
        public int ReceiverId { get; }

        public double TimeTag { get; }

        /// <summary>
        /// Receiver comes first: receiver 2, satellite 17 gives "Satellite 2:17".
        /// </summary>
        public string DisplayName => $"Satellite {ReceiverId}:{SatelliteId}";

        [Reactive] public Color Color { get; set; }
        [Reactive]
        public bool IsVisible { get; set; }
    }

    public static class SatteliteChannelConfigurationExtensions
    {
        /// <summary>
        /// For table T with visible channels 5/1 and 7/2 this gives "(T.Satellite = 5 AND
        /// T.ReceiverId = 1) OR (T.Satellite = 7 …)". No visible channels gives an empty string.
        /// </summary>
        public static string WhereVisibleChannelClause(this IEnumerable<SatelliteChannelConfiguration> channels, string tableName)
        {
            var whereClause = 
                channels
                .Where(c => c.IsVisible)
                .Select(c => $@"({tableName}.Satellite = {c.SatelliteId}
                        AND {tableName}.ReceiverId = {c.ReceiverId})").JoinToString(" OR ");

            return whereClause;
        }
    }
}
