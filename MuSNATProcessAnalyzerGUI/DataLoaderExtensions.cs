/*
 * Loads one plotted quantity from the source table its field belongs to and turns the points into
 * OxyPlot line series, with optional shaded standard-deviation bands. The extension method gets a
 * sampling from the file configuration, calls the loader method for that table, and hands the XY
 * points to BuildSeries. For channel and discriminator data it splits the points per configured
 * channel by satellite and receiver id and colours each with the channel's colour. All other
 * tables are drawn in black.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using OxyPlot;
using OxyPlot.Series;

internal static class DataLoaderExtensions
{
    public static async Task<List<LineSeries>> LoadSeriesFromDB(this DataLoader dataLoader, DataField ySource, FileConfiguration fileConfig)
    {

        // The same sampling is passed to the loader and stored in every series tag that
        // BuildSeries creates.
        var sampling = fileConfig.GetSelectedTimeTagSampling(500);

        switch (ySource.Table)
        {
            case SourceTable.EpochData:
                {
                    var data = await dataLoader.LoadEpochData(ySource.FieldName, sampling);
                    return BuildSeries(data, ySource.FieldName, OxyColor.FromRgb(0, 0, 0), sampling);
                }
            case SourceTable.ChannelData:
                {
                    var data = await dataLoader.LoadChannelData(ySource.FieldName, ySource.FieldNameStdDiv, fileConfig.Channels, sampling);
                    // Each channel's points go through BuildSeries separately, so segments and
                    // bands never join across channels. A channel with no matching points adds
                    // nothing, and the output order follows fileConfig.Channels.
                    return fileConfig.Channels.SelectMany(channel =>
                        BuildSeries(data.Where(xys => xys.SatelliteId == channel.SatelliteId && xys.ReceiverId == channel.ReceiverId), ySource.FieldName, OxyColor.FromRgb(channel.Color.R, channel.Color.G, channel.Color.B), sampling)).ToList();
                }
            case SourceTable.DiscriminatorData:
                {
                    var data = await dataLoader.LoadDiscriminatorData(ySource.FieldName, ySource.FieldNameStdDiv, fileConfig.Channels, sampling);
                    return fileConfig.Channels.SelectMany(channel =>
                        BuildSeries(data.Where(xys => xys.SatelliteId == channel.SatelliteId && xys.ReceiverId == channel.ReceiverId), ySource.FieldName, OxyColor.FromRgb(channel.Color.R, channel.Color.G, channel.Color.B), sampling)).ToList();
                }
            case SourceTable.SensorRecord:
                {
                    // Sensor records and auxiliary positions share the LoadOtherData call, which
                    // receives the whole DataField rather than only the field name.
                    var data = await dataLoader.LoadOtherData(ySource, sampling);
                    return BuildSeries(data, ySource.FieldName, OxyColor.FromRgb(0, 0, 0), sampling);
                }
            case SourceTable.AuxiliaryPosition:
                {
                    var data = await dataLoader.LoadOtherData(ySource, sampling);
                    return BuildSeries(data, ySource.FieldName, OxyColor.FromRgb(0, 0, 0), sampling);
                }
            case SourceTable.GnssIns:
                {
                    var data = await dataLoader.LoadEKFData(ySource, sampling);
                    return BuildSeries(data, ySource.FieldName, OxyColor.FromRgb(0, 0, 0), sampling);
                }
            case SourceTable.RTKLib:
                {
                    var data = await dataLoader.LoadRTKLibData(ySource, sampling);
                    return BuildSeries(data, ySource.FieldName, OxyColor.FromRgb(0, 0, 0), sampling);
                }
            default:
                // Any table value not handled above throws, so adding a SourceTable member needs a
                // new case here.
                throw new ArgumentOutOfRangeException();
        }
    }

    private static List<LineSeries> BuildSeries(IEnumerable<DataLoader.XY> data, string title, OxyColor color, DataLoader.XYSampling sampling)
    {
        var result = new List<LineSeries>();
        LineSeries series = null;
        AreaSeries deviationSeries = null;
        foreach (var xy in data)
        {
            // A Y of exactly zero ends the current segment, and the next nonzero point starts a
            // new line and band. For example, Y values 3, 0, 5 give two line series with one point
            // each.
            if (xy.Y == 0)
            {
                series = null;
                deviationSeries = null;
                continue;
            }

            if (series == null)
            {
                series = new LineSeries()
                {
                    Color = color,
                    Title = title,
                    Tag = new PlotSeriesTag() { Sampling = sampling }
                };
                result.Add(series);
            }

            // A band starts at the first nonzero YStdDiv in a segment. Earlier points of that
            // segment get no band.
            if (deviationSeries == null && xy.YStdDiv != 0)
            {
                // Alpha 100 of 255 makes the band translucent so the line stays visible beneath
                // it.
                var deviationColor = OxyColor.FromAColor(100, color);
                deviationSeries = new AreaSeries()
                {
                    Color = deviationColor,
                    Color2 = deviationColor,
                    Fill = deviationColor
                };
                result.Add(deviationSeries);
            }

            series.Points.Add(new DataPoint(xy.X, xy.Y));
            if (deviationSeries != null)
            {
                // Upper edge is Y plus deviation and lower edge is Y minus deviation. For example,
                // Y=10 and deviation 2 give 12 and 8. Once a band exists, a point with zero
                // deviation adds a zero-width spot.
                deviationSeries.Points.Add(new DataPoint(xy.X, xy.Y + xy.YStdDiv));
                deviationSeries.Points2.Add(new DataPoint(xy.X, xy.Y - xy.YStdDiv));
            }

        }
        // Each band follows its line in the list, in creation order.
        return result;
    }
}
