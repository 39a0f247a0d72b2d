/*
 * Least-squares fitting and point transforms for OxyPlot line series. Each transforming method
 * builds a new series with CloneWithoutPoints, which copies a few display properties, and fills it
 * from the source points through FilterPoints or TransformAllPoints, so the input's point list is
 * never changed. SubtractTrend and CreateTrendFromSeries both get their line from
 * GetSlopeAndIntercept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot.Series;

namespace MuSNATProcessAnalyzerGUI.Helper
{
    internal static class LineSeriesExtensions
    {
        /// <summary>
        /// Evaluates the fit at the first and last point's X, so the trend covers the X range only
        /// when points are sorted by X; an empty series throws at First().
        /// </summary>
        public static LineSeries CreateTrendFromSeries(this LineSeries ls)
        {
            var (slope, intercept) = GetSlopeAndIntercept(ls);

            var p1 = ls.Points.First();
            var p2 = ls.Points.Last();

            var trendP1 = new OxyPlot.DataPoint(p1.X, slope * p1.X + intercept);
            var trendP2 = new OxyPlot.DataPoint(p2.X, slope * p2.X + intercept);

            var trendline = new LineSeries();
            trendline.Points.Add(trendP1);
            trendline.Points.Add(trendP2);

            return trendline;
        }

        public static (double slope, double intercept) GetSlopeAndIntercept(this LineSeries ls)
        {
            double sumX = 0, sumY = 0, sumXSquare = 0, sumYSquare = 0, sumXY = 0;
            foreach (var dataPoint in ls.Points)
            {
                double x = dataPoint.X;
                double y = dataPoint.Y;
                sumXY += x * y; sumX += x; sumY += y;
                sumXSquare += x * x;
                sumYSquare += y * y;
            }

            // xTop1 is Σx² − (Σx)²/n and xTop2 is Σxy − ΣxΣy/n; slope is their ratio and intercept
            // is mean Y minus slope times mean X. For (0,1),(1,3),(2,5): 5 − 3 = 2, 13 − 9 = 4,
            // slope 2, intercept 3 − 2 = 1. Equal X values or no points give NaN or infinity, not
            // an exception.
            var n = ls.Points.Count;
            var xTop1 = sumXSquare - (sumX * sumX / n);
            var xTop2 = sumXY - (sumX * sumY / n);
            var yTop1 = (sumX / n);
            var yTop2 = sumY / n - xTop2 / xTop1 * yTop1;
            double slope = xTop2 / xTop1;
            double intercept = yTop2;

            return (slope, intercept);
        }
        public static LineSeries GetPointsInTimeRange(this LineSeries ls, double startTime, double endTime)
        {
            // Widens the window by the first two points' spacing on each side: samples at 0, 0.5,
            // 1… with range 2–3 keep X from 1.5 to 3.5. An empty series throws on Points[0].
            var pointsDiff = ls.Points.Count == 1 ? 0 : Math.Abs(ls.Points[0].X - ls.Points[1].X);
            return ls.FilterPoints(p => p.X < startTime - pointsDiff || p.X > endTime + pointsDiff);
        }

        public static LineSeries SubtractAverage(this LineSeries ls)
        {
            var avgY = ls.GetAverageY();
            return ls.TransformAllPoints(p => new OxyPlot.DataPoint(p.X, p.Y - avgY));
        }
        public static LineSeries SubtractTrend(this LineSeries ls)
        {
            var (slope, intercept) = ls.GetSlopeAndIntercept();
            return ls.TransformAllPoints(p => new OxyPlot.DataPoint(p.X, p.Y - (slope * p.X + intercept)));
        }

        public static double GetAverageY(this LineSeries ls)
        {
            return ls.Points.Sum(p => p.Y) / ls.Points.Count;
        }

        /// <summary>
        /// Population deviation, dividing by the point count, not count minus one.
        /// </summary>
        public static double GetStandardDeviationY(this LineSeries ls, double averageY)
        {
            return Math.Sqrt(ls.Points.Select(p => p.Y - averageY).Select(dy => dy * dy).Sum() / ls.Points.Count);
        }

        /// <summary>
        /// The predicate marks the points to drop, not the ones to keep.
        /// </summary>
        public static LineSeries FilterPoints(this LineSeries ls, Func<OxyPlot.DataPoint, bool> predicate)
        {
            var filteredSeries = ls.CloneWithoutPoints();
            filteredSeries.Points.AddRange(ls.Points.Where(p => !predicate(p)));

            return filteredSeries;
        }

        public static LineSeries TransformAllPoints(this LineSeries ls, Func<OxyPlot.DataPoint, OxyPlot.DataPoint> transform)
        {
            var transformedSeries = ls.CloneWithoutPoints();
            transformedSeries.Points.AddRange(ls.Points.Select(transform));

            return transformedSeries;
        }

        public static LineSeries CloneWithoutPoints(this LineSeries ls)
        {
            var clonedSeries = new LineSeries
            {
                Tag = ls.Tag,
                Title = ls.Title,
                ToolTip = ls.ToolTip,                
                Color = ls.Color,
                LineStyle = ls.LineStyle,
            };

            return clonedSeries;
        }
    }
}
