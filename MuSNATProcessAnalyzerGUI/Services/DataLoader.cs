/*
 * Reads recorded receiver data from one SQLite file and turns it into shapes for the GUI: time
 * series of X/Y points, map pins, a single video frame, spectrum and stream rows, and 2-D surface
 * grids. Every query runs on the shared `_db` connection. Most go through the private `QueryAsync`
 * wrapper, which returns an empty list on any error. The time-series loaders share the filter from
 * `WhereClauses`, so each of their SELECTs must alias its time column as X. The surface loaders
 * run three queries each and rebuild a flat, ordered value list into a grid whose column count is
 * the number of code-phase rows.
 */
using SurfacePlot;
using MuSNATMap.Interfaces;
using MuSNATProcessAnalyzerGUI.Helper;
using MuSNATProcessAnalyzerGUI.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace MuSNATProcessAnalyzerGUI.Services
{
    public class DataLoader
    {
        /// <summary>
        /// One plotted point: X is the row's Timetag and Y is the selected column, both filled by
        /// the column aliases in each query.
        /// </summary>
        public class XY
        {
            public double X { get; set; }
            public double Y { get; set; }

            /// <summary>
            /// Filled only when a caller passes a standard-deviation field name; otherwise no
            /// column maps to it and it stays 0.
            /// </summary>
            public double YStdDiv { get; set; }
        }

        /// <summary>
        /// Point that also carries which satellite and receiver produced it, so a caller can split
        /// one result list into per-channel series.
        /// </summary>
        public class XYSatellite : XY
        {
            public int SatelliteId { get; set; }

            public int ReceiverId { get; set; }
        }

        /// <summary>
        /// Map pin filled from a position query; Id and Type are not columns and are assigned after
        /// loading.
        /// </summary>
        public class MapXY : MapPin
        {
            public double TimeStamp { get; set; }
            public string Id { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            public double Radius { get; set; }
            public string Type { get; set; }

            /// <summary>
            /// Raw source code from AuxiliaryPosition, converted to a `Source` name for `Type`.
            /// </summary>
            public int NSource { get; set; }
        }


        /// <summary>
        /// Numeric values match the NSource column; `LoadEKFData` filters on 7 (GnssIns) and
        /// `LoadRTKLibData` on 8 and 10 (RtkFix, RtkFloat).
        /// </summary>
        private enum Source
        {
            NonAux = 0,
            LowVisPos = 1,
            RtcmDGPS = 2,
            Egnos = 3,
            Raim = 4,
            Rtk = 5,
            Api = 6,
            GnssIns = 7,
            RtkFix = 8,
            Ppp = 9,
            RtkFloat = 10,
            RtkSpp = 11,
            LiDAR = 12
        };

        /// <summary>
        /// Single connection shared by every loader for the object's lifetime.
        /// </summary>
        private readonly SQLiteAsyncConnection _db;

        public DataLoader(string filePath)
        {
            _db = new SQLiteAsyncConnection(filePath, false);
        }
        /// <summary>
        /// Time window and thinning step passed to `WhereClauses`; both bounds are inclusive
        /// because they end up in a BETWEEN.
        /// </summary>
        public class XYSampling
        {
            public double xMin { get; set; }

            public double xMax { get; set; }

            /// <summary>
            /// Values of 0 or 1 turn thinning off; larger values keep only rows whose Id is a
            /// multiple of the step.
            /// </summary>
            public int SamplingStep { get; set; }
        }

        /// <summary>
        /// `yFieldName` is inserted into the SQL text as is, so it must be an existing EpochData
        /// column.
        /// </summary>
        public async Task<List<XY>> LoadEpochData(string yFieldName, XYSampling sampling)
        {
            // The WHERE filters on X, the Timetag alias defined just above; SQLite resolves result
            // aliases in WHERE.
            var xys = await QueryAsync<XY>($@"
                    SELECT
                        Timetag as X,
                        {yFieldName} as Y
                    FROM EpochData
                    WHERE {string.Join(" AND ", WhereClauses("EpochData", sampling))}
                    ORDER BY X ASC
                ");
            return xys;
        }

        /// <summary>
        /// Loads valid auxiliary positions as map pins whose radius is the stored position
        /// accuracy.
        /// </summary>
        public async Task<List<MapPin>> LoadAuxiliaryData()
        {
            var xys = await QueryAsync<MapXY>(@"
                    SELECT
                        Timetag as TimeStamp,
                        Latitude as Latitude,
                        Longitude as Longitude,
                        PositionAccuracy as Radius,
                        NSource as NSource
                    FROM AuxiliaryPosition
                    WHERE IsPositionValid = 1
                    ORDER BY Timestamp ASC
                ");
            // Id is the pin's index in time order, so ids run "0", "1", … and shift when the data
            // set changes.
            var pins = new List<MapPin>();
            for (int i = 0; i < xys.Count; i++)
            {
                xys[i].Id = i.ToString();
                // An NSource with no enum member gives its number as text, for example "42".
                xys[i].Type = ((Source) xys[i].NSource).ToString();
                pins.Add(xys[i]);
            }

            return pins;
        }

        /// <summary>
        /// Same pin shape as `LoadAuxiliaryData` but taken from EpochData. Every pin gets the fixed
        /// type "Epoch" and NSource stays 0.
        /// </summary>
        public async Task<List<MapPin>> LoadEpochMapData()
        {
            var xys = await QueryAsync<MapXY>(@"
                    SELECT
                        Timetag as TimeStamp,
                        Latitude as Latitude,
                        Longitude as Longitude,
                        Accuracy as Radius
                    FROM EpochData
                    WHERE IsPositionValid = 1
                    ORDER BY Timestamp ASC
                ");
            var pins = new List<MapPin>();
            for (int i = 0; i < xys.Count; i++)
            {
                xys[i].Id = i.ToString();
                xys[i].Type = "Epoch";
                pins.Add(xys[i]);
            }

            return pins;
        }

        /// <summary>
        /// Generic series loader for any table named by `dataField.Table`; that table needs
        /// Timetag, Id and EpochDataId columns.
        /// </summary>
        public async Task<List<XY>> LoadOtherData(DataField dataField, XYSampling sampling)
        {
            var table = dataField.Table.ToString();
            var fieldName = dataField.FieldName;
            // The LEFT JOIN keeps every row of the chosen table even without an epoch match. The
            // sampling filter applies to the chosen table's Id.
            var xys = await QueryAsync<XY>($@"
                    SELECT
                        {table}.Timetag as X,
                        {table}.{fieldName} as Y
                    FROM {table}
                    LEFT JOIN EpochData
                        ON {table}.EpochDataId = EpochData.Id
                    WHERE {string.Join(" AND ", WhereClauses(table, sampling))}
                    ORDER BY X ASC
                ");
            return xys;
        }

        /// <summary>
        /// Series from AuxiliaryPosition limited to NSource 7 (GnssIns), with the usual time window
        /// and thinning.
        /// </summary>
        public async Task<List<XY>> LoadEKFData(DataField dataField, XYSampling sampling)
        {
            var fieldName = dataField.FieldName;
            // `ConcatOne` adds the source condition as one more clause, which is then AND-ed with
            // the window and step clauses.
            var whereClauses = WhereClauses("AuxiliaryPosition", sampling)
                .ConcatOne("AuxiliaryPosition.NSource = 7");
            var xys = await QueryAsync<XY>($@"
                    SELECT
                        AuxiliaryPosition.Timetag as X,
                        AuxiliaryPosition.{fieldName} as Y
                    FROM AuxiliaryPosition
                    LEFT JOIN EpochData
                        ON AuxiliaryPosition.EpochDataId = EpochData.Id
                    WHERE {whereClauses.JoinToString(" AND ")}
                    ORDER BY X ASC
                ");
            return xys;
        }

        /// <summary>
        /// Like `LoadEKFData`, but keeps rows whose source is 8 or 10 (RtkFix or RtkFloat).
        /// </summary>
        public async Task<List<XY>> LoadRTKLibData(DataField dataField, XYSampling sampling)
        {
            var fieldName = dataField.FieldName;
            // The parentheses keep the OR together once the clause is joined with AND.
            var whereClauses = WhereClauses("AuxiliaryPosition", sampling)
                .ConcatOne("(AuxiliaryPosition.NSource = 8 OR AuxiliaryPosition.NSource = 10)");
            var xys = await QueryAsync<XY>($@"
                    SELECT
                        AuxiliaryPosition.Timetag as X,
                        AuxiliaryPosition.{fieldName} as Y
                    FROM AuxiliaryPosition
                    LEFT JOIN EpochData
                        ON AuxiliaryPosition.EpochDataId = EpochData.Id
                    WHERE {whereClauses.JoinToString(" AND ")}
                    ORDER BY X ASC
                ");
            return xys;
        }

        /// <summary>
        /// Per-channel series from ChannelData, limited to the channels that
        /// `WhereVisibleChannelClause` reports as visible.
        /// </summary>
        public async Task<List<XYSatellite>> LoadChannelData(string yFieldName, string yStdDivFieldName, IEnumerable<SatelliteChannelConfiguration> channels, XYSampling sampling)
        {
            var visibleChannelClause = channels.WhereVisibleChannelClause("ChannelData");
            // No visible channels yields an empty list without touching the database, and avoids
            // an empty "()" condition.
            if (visibleChannelClause == "")
                return new List<XYSatellite>();

            var whereClauses = WhereClauses("ChannelData", sampling)
                .ConcatOne($"({visibleChannelClause})");
            // The optional YStdDiv column ends with its own comma, so leaving it out still gives a
            // valid select list.
            var xys = await QueryAsync<XYSatellite>($@"
                    SELECT 
                        ChannelData.Timetag as X,
                        ChannelData.{yFieldName} as Y,
                        {(yStdDivFieldName == null ? "" : $"ChannelData.{yStdDivFieldName} as YStdDiv,")}
                        Satellite as SatelliteId,
                        ReceiverId
                    FROM ChannelData
                    LEFT JOIN EpochData 
                        ON ChannelData.EpochDataId = EpochData.Id
                    WHERE {whereClauses.JoinToString(" AND ")}
                    ORDER BY X ASC
                ");
            return xys;
        }

        /// <summary>
        /// Same as `LoadChannelData` for DiscriminatorData. There is no EpochData join here, so
        /// every column comes from that table.
        /// </summary>
        public async Task<List<XYSatellite>> LoadDiscriminatorData(string yFieldName, string yStdDivFieldName, IEnumerable<SatelliteChannelConfiguration> channels, XYSampling sampling)
        {
            var visibleChannelClause = channels.WhereVisibleChannelClause("DiscriminatorData");
            if (visibleChannelClause == "")
                return new List<XYSatellite>();

            var whereClauses = WhereClauses("DiscriminatorData", sampling)
                .ConcatOne($"({visibleChannelClause})");
            var xys = await QueryAsync<XYSatellite>($@"
                    SELECT 
                        DiscriminatorData.Timetag as X,
                        DiscriminatorData.{yFieldName} as Y,
                        {(yStdDivFieldName == null ? "" : $"DiscriminatorData.{yStdDivFieldName} as YStdDiv,")}
                        DiscriminatorData.Satellite as SatelliteId,
                        ReceiverId
                    FROM DiscriminatorData
                    WHERE {whereClauses.JoinToString(" AND ")}
                    ORDER BY X ASC
                ");
            return xys;
        }

        /// <summary>
        /// Returns the single video frame whose Timetag lies strictly inside a window of width
        /// `fTimeTagInterval` centred on `timeTag`, or null.
        /// </summary>
        public async Task<BitmapSource> LoadVideoImage(float timeTag, float fTimeTagInterval)
        {  
            try
            {
                // With timeTag 10 and interval 0.2 the window is 9.9 < Timetag < 10.1; neither
                // bound is included.
                var to = timeTag + (fTimeTagInterval / 2);
                // DbString formats with the invariant culture, so the bounds are plain SQL numbers
                // with a '.' decimal separator.
                var fromS = (timeTag - fTimeTagInterval / 2).DbString();

                var toS = to.DbString();

                var query = $@"
                    SELECT
                        Width,
                        Height,
                        PixelDataRGB24
                    FROM VideoImage
                    WHERE Timetag < {toS} AND Timetag > {fromS}";
                var videoImages = await QueryAsync<VideoImage>(query);

                // `Single` throws when the window holds no frame or more than one. The catch below
                // turns both cases into null.
                var videoImage = videoImages.Single();
                // Stride is Width * 3 because each pixel takes three bytes; 96 dpi is used for
                // both axes.
                var bitmapSource = BitmapSource.Create(videoImage.Width, videoImage.Height, 96, 96, System.Windows.Media.PixelFormats.Bgr24, null, videoImage.PixelDataRGB24, videoImage.Width * 3);
                return bitmapSource;
            }
            catch (System.Exception)
            {
                // Any failure, including a bad query or a buffer of the wrong size, makes the
                // caller receive null rather than an exception.
                return null;
            }


        }
        public class VideoImage
        {
            public int Width { get; set; }
            public int Height { get; set; }
            public byte[] PixelDataRGB24 { get; set; }
        }

        /// <summary>
        /// Lists each distinct IF sample stream number once.
        /// </summary>
        public async Task<List<TempSAR>> LoadIfSampleData()
        {
            return await QueryAsync<TempSAR>(@"
                    SELECT DISTINCT StreamNum
                    FROM IfSample
                ");
        }

        public async Task<List<TempSSP>> LoadSpectrumData(int streamNum, TimeTagRange selectedSpectrumTimeTagRange)
        {
            // Freq is divided by one million (ten multiplied six times). Rows are ordered by
            // sample time, then by each spectrum point's OrderIndex, so each sample's points stay
            // together in order.
            return await QueryAsync<TempSSP>($@" SELECT 
                        s.Id
                     , (s.Freq/(10*10*10*10*10*10)) AS Freq
                     , s.PSD
                     , s.IfSampleId
                     , i.TimeTag
                     , i.StreamNum
                    FROM SpectrumData s 
                    INNER JOIN IfSample i 
                        ON s.IfSampleId = i.Id
                    WHERE i.StreamNum = {streamNum} 
                        AND i.TimeTag BETWEEN {selectedSpectrumTimeTagRange.Min.DbString()} 
                        AND {selectedSpectrumTimeTagRange.Max.DbString()}
                    ORDER BY i.TimeTag, s.OrderIndex
                ");
        }

        /// <summary>
        /// Per-sample statistics for one stream within an inclusive time range; RootMeanSquare is
        /// aliased to match the RMS property.
        /// </summary>
        public async Task<List<TempSSAR>> LoadStreamGraphData(int streamNum, TimeTagRange selectedSpectrumTimeTagRange)
        {
            return await QueryAsync<TempSSAR>($@"
                    SELECT Bias, StdDiv, RootMeanSquare AS RMS, TimeTag
                    FROM IfSample
                    WHERE StreamNum = {streamNum} AND TimeTag BETWEEN {selectedSpectrumTimeTagRange.Min.DbString()} AND {selectedSpectrumTimeTagRange.Max.DbString()}
                    ORDER BY TimeTag
                ");
        }

        /// <summary>
        /// Distinct acquisition report ids present in XYZPlot, in ascending order.
        /// </summary>
        public async Task<List<AcquisitionId>> LoadAcquisitionsIds()
        {
            return await QueryAsync<AcquisitionId>(@"
                    SELECT DISTINCT SingleAcquisitionReportId
                    FROM XYZPlot
                    ORDER BY SingleAcquisitionReportId
                ");
        }

        public async Task<List<MultiCorrId>> LoadMultiCorrSingleIds()
        {
            return await QueryAsync<MultiCorrId>(@"
                    SELECT DISTINCT MultiCorrelationDataId
                    FROM MCCodePhaseOffset
                    ORDER BY MultiCorrelationDataId
                ");
        }

        public class AcquisitionId
        {
            public int SingleAcquisitionReportId { get; set; }
        }

        public class TempSAR
        {
            public int StreamNum { get; set; }
        }

        public class TempSSP
        {
            public int Id { get; set; }
            public int IfSampleId { get; set; }
            public double Freq { get; set; }
            public double PSD { get; set; }
            public double TimeTag { get; set; }
            public int StreamNum { get; set; }
        }

        public class TempSSAR
        {
            public double Bias { get; set; }
            public double StdDiv { get; set; }
            public double RMS { get; set; }
            public double TimeTag { get; set; }

        }

        /// <summary>
        /// A new surface with a 0×0 value grid on every access; it is returned whenever any of the
        /// three grid queries comes back empty.
        /// </summary>
        private SurfaceData EmptySurfaceData => new SurfaceData { ZValues = new double?[0, 0] };

        /// <summary>
        /// Builds the acquisition surface for one satellite and receiver at one time. It reads the
        /// code-phase axis, the Doppler axis and the flat correlation values, then arranges the
        /// values as a grid with Doppler rows and code-phase columns. These queries call `_db`
        /// directly, so database errors reach the caller instead of becoming empty lists.
        /// </summary>
        public async Task<SurfaceData> LoadAcquisitionSurfaceData(SatelliteChannelConfiguration scc, double timeTag)
        {
            // The subquery rounds each stored TimeTag to as many decimals as its own text form has
            // after the '.', then compares the result with `timeTag`. It must return one report Id
            // for the = comparison to pick a single report.
            var codePhaseRows = await _db.QueryAsync<AcquisitionCodePhase>($@"
                    SELECT CodePhase
                    FROM AcquisitionCodePhase
                    WHERE SingleAcquisitionReportId = (SELECT Id
                                                       FROM SingleAcquisitionReport 
                                                       WHERE Satellite = {scc.SatelliteId} 
                                                             AND ReceiverId = {scc.ReceiverId} 
                                                             AND round(TimeTag,length(substr(TimeTag,instr(TimeTag, '.')+1, length(cast(TimeTag as text))))) = {timeTag.DbString()})
                    ORDER BY CodePhase
                ");

            var dopplerRows = await _db.QueryAsync<AcquisitionDopplerCorrValue>($@"
                    SELECT Doppler
                    FROM SingleAcquisitionDopplerRow
                    WHERE SingleAcquisitionReportId = (SELECT Id
                                                       FROM SingleAcquisitionReport 
                                                       WHERE Satellite = {scc.SatelliteId} 
                                                             AND ReceiverId = {scc.ReceiverId} 
                                                             AND round(TimeTag,length(substr(TimeTag,instr(TimeTag, '.')+1, length(cast(TimeTag as text))))) = {timeTag.DbString()})
                    ORDER BY Doppler
                ");


            // Values are ordered by Doppler and then by OrderIndex, so each Doppler row's values
            // are contiguous. The grid indexing below depends on this order.
            var rows = await _db.QueryAsync<AcquisitionDopplerCorrValue>($@"
                    SELECT CorrValue
                    FROM SingleAcquisitionDopplerRow JOIN AcquisitionDopplerCorrValue ON AcquisitionDopplerCorrValue.SingleAcquisitionDopplerRowId = SingleAcquisitionDopplerRow.Id
                    WHERE SingleAcquisitionReportId = (SELECT Id
                                                       FROM SingleAcquisitionReport 
                                                       WHERE Satellite = {scc.SatelliteId} 
                                                             AND ReceiverId = {scc.ReceiverId} 
                                                             AND round(TimeTag,length(substr(TimeTag,instr(TimeTag, '.')+1, length(cast(TimeTag as text))))) = {timeTag.DbString()})
                    ORDER BY Doppler, AcquisitionDopplerCorrValue.OrderIndex
                ");


            // Any missing axis or value list gives an empty surface; this also prevents division
            // by zero below.
            if (codePhaseRows.Count <= 0 || dopplerRows.Count <= 0 || rows.Count <= 0)
                return EmptySurfaceData;

            var xLength = codePhaseRows.Count;
            // Integer division: 3 code phases and 12 values give 4 rows. Values left over when the
            // count is not a multiple are ignored.
            var yLength = rows.Count / xLength;
            var zValues = new double?[yLength, xLength];
            for (int x = 0; x < xLength; x++)
            {
                for (int y = 0; y < yLength; y++)
                {
                    // Row-major index: with xLength 3, cell (x=1, y=2) reads value 2*3+1 = 7.
                    int rowsIndex = y * xLength + x;
                    var corrValue = rows[rowsIndex].CorrValue;
                    zValues[y, x] = corrValue;
                }
            }

            // Y values come from the separate Doppler query, so their count need not equal the
            // grid's row count.
            return new SurfaceData
            {
                XLabel = "Code Phase Offset [chip]",
                XValues = codePhaseRows.Select(t => (double?)t.CodePhase).ToArray(),
                YLabel = "Doppler Offset [Hz]",
                YValues = dopplerRows.Select(t => (double?)t.Doppler).ToArray(),
                ZLabel = "Complex Value",
                ZValues = zValues
            };
        }

        /// <summary>
        /// Multi-correlator counterpart of `LoadAcquisitionSurfaceData`. `channel` is compared with
        /// IsPilotChannel, and `type` picks which part of each complex value fills the grid. These
        /// queries go through `QueryAsync`, so failures give empty lists and therefore an empty
        /// surface.
        /// </summary>
        public async Task<SurfaceData> LoadMultiCorrSurfaceData(SatelliteChannelConfiguration scc, double timeTag, string type, int channel)
        {
            var phaseOffsetRows = await QueryAsync<MultiCorrCodePhaseOffset>($@"
                    SELECT PhaseOffset as CodePhaseOffset
                    FROM MCCodePhaseOffset
                    WHERE MultiCorrelationDataId = (SELECT m.Id
                                                    FROM MultiCorrelationData m INNER JOIN ChannelData c ON m.ChannelDataId = c.Id 
                                                    WHERE c.Satellite = {scc.SatelliteId} 
                                                          AND c.ReceiverId = {scc.ReceiverId} 
                                                          AND round(c.Timetag,length(substr(c.Timetag,instr(c.Timetag, '.')+1, length(cast(c.Timetag as text))))) = {timeTag.DbString()} 
                                                          AND m.IsPilotChannel = {channel})
                    ORDER BY PhaseOffset
                ");

            var dopplerRows = await QueryAsync<MultiCorrDopperComplex>($@"
                    SELECT DopplerOffset
                    FROM MultiCorrelationSingleRowData
                    WHERE MultiCorrelationSingleRowData.MultiCorrelationData_FreqId = (SELECT m.Id
                                                                                        FROM MultiCorrelationData m INNER JOIN ChannelData c ON m.ChannelDataId = c.Id 
                                                                                        WHERE c.Satellite = {scc.SatelliteId} 
                                                                                              AND c.ReceiverId = {scc.ReceiverId} 
                                                                                              AND round(c.Timetag,length(substr(c.Timetag,instr(c.Timetag, '.')+1, length(cast(c.Timetag as text))))) = {timeTag.DbString()} 
                                                                                              AND m.IsPilotChannel = {channel})
                    ORDER BY DopplerOffset
                ");


            var rows = await QueryAsync<MultiCorrDopperComplex>($@"
                    SELECT Imaginary, Real
                    FROM MultiCorrelationSingleRowData JOIN ComplexType ON ComplexType.MultiCorrelationSingleRowDataId = MultiCorrelationSingleRowData.Id
                    WHERE MultiCorrelationSingleRowData.MultiCorrelationData_FreqId = (SELECT m.Id
                                                                                        FROM MultiCorrelationData m INNER JOIN ChannelData c ON m.ChannelDataId = c.Id 
                                                                                        WHERE c.Satellite = {scc.SatelliteId} 
                                                                                              AND c.ReceiverId = {scc.ReceiverId} 
                                                                                              AND round(c.Timetag,length(substr(c.Timetag,instr(c.Timetag, '.')+1, length(cast(c.Timetag as text))))) = {timeTag.DbString()} 
                                                                                              AND m.IsPilotChannel = {channel})
                    ORDER BY DopplerOffset, ComplexType.OrderIndex
                ");

            // An empty result from any of the three queries, including one caused by a failed
            // query, returns an empty surface.
            if (phaseOffsetRows.Count <= 0 || dopplerRows.Count <= 0 || rows.Count <= 0)
                return EmptySurfaceData;

            var xLength = phaseOffsetRows.Count;
            // Same layout as the acquisition grid: one row per Doppler offset and one column per
            // phase offset, with leftover values dropped.
            var yLength = rows.Count / xLength;
            var zValues = new double?[yLength, xLength];

            // A `type` other than the three handled strings leaves every cell null while the axes
            // are still filled.
            switch (type)
            {
                case "Real":
                    for (var x = 0; x < xLength; x++)
                    {
                        for (var y = 0; y < yLength; y++)
                        {
                            var rowsIndex = y * xLength + x;
                            var corrValue = rows[rowsIndex].Real;
                            zValues[y, x] = corrValue;
                        }
                    }
                    break;
                case "Imaginary":
                    for (var x = 0; x < xLength; x++)
                    {
                        for (var y = 0; y < yLength; y++)
                        {
                            var rowsIndex = y * xLength + x;
                            var corrValue = rows[rowsIndex].Imaginary;
                            zValues[y, x] = corrValue;
                        }
                    }
                    break;
                case "Absolute Value":
                    for (var x = 0; x < xLength; x++)
                    {
                        for (var y = 0; y < yLength; y++)
                        {
                            var rowsIndex = y * xLength + x;
                            // Magnitude of the complex value: Real 3 and Imaginary 4 give 5.
                            var corrValue = Math.Sqrt(Math.Pow(rows[rowsIndex].Imaginary, 2) + Math.Pow(rows[rowsIndex].Real, 2));
                            zValues[y, x] = corrValue;
                        }
                    }
                    break;
            }

            return new SurfaceData
            {
                XLabel = "Code Phase Offset [chip]",
                XValues = phaseOffsetRows.Select(t => (double?)t.CodePhaseOffset).ToArray(),
                YLabel = "Doppler Offset [Hz]",
                YValues = dopplerRows.Select(t => (double?)t.DopplerOffset).ToArray(),
                ZLabel = "Complex Value",
                ZValues = zValues
            };

        }



        public class MultiCorrId
        {
            public int MultiCorrelationDataId { get; set; }
        }


        private class AcquisitionCodePhase
        {
            public double CodePhase { get; set; }
        }

        private class AcquisitionDopplerCorrValue
        {
            public double Doppler { get; set; }
            public double CorrValue { get; set; }
        }

        private class MultiCorrCodePhaseOffset
        {
            public double CodePhaseOffset { get; set; }
        }

        private class MultiCorrDopperComplex
        {
            public double DopplerOffset { get; set; }
            public double Real { get; set; }
            public double Imaginary { get; set; }
        }


        /// <summary>
        /// Builds the filters shared by the time-series loaders. The window clause refers to the
        /// caller's X alias, so every SELECT using it must define X.
        /// </summary>
        private IEnumerable<string> WhereClauses(string table, XYSampling sampling)
        {
            var whereClauses = new List<string>
            {
                $"X BETWEEN {sampling.xMin.DbString()} and {sampling.xMax.DbString()}"
            };

            // With step 5, only rows with Id 5, 10, 15, … pass, which thins the data by row id
            // rather than by time.
            if (sampling.SamplingStep > 1)
                whereClauses.Add($"{table}.Id % {sampling.SamplingStep} = 0");

            return whereClauses;
        }

        /// <summary>
        /// Runs a query and maps each row onto T by column name. Callers cannot tell a failed query
        /// from one that found no rows.
        /// </summary>
        private async Task<List<T>> QueryAsync<T>(string query, params object[] args) where T : new()
        {
            try
            {
                var xys = await _db.QueryAsync<T>(query, args);
                return xys;
            }
            catch (Exception)
            {
                // Every error becomes an empty list, which the loaders above then return or treat
                // as "no data".
                return new List<T>();
            }
        }
    }
}
