/*
 * A time-tag interval given by Min and Max, with derived width and center, a center-plus-width
 * factory, and equality that counts bounds within 1e-4 as the same.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace MuSNATProcessAnalyzerGUI.Models
{
    // Concrete instances of this type must be immutable!
    public class TimeTagRange
    {
        public TimeTagRange() { }
        /// <summary>
        /// Center 10, width 4 gives Min 8 and Max 12.
        /// </summary>
        public static TimeTagRange CenterWidth(double center, double width)
        {
            return new TimeTagRange(min: center - width / 2, max: center + width / 2);
        }

        /// <summary>
        /// NaN bounds become 0. Order isn't checked, so Min above Max gives a negative Width.
        /// </summary>
        public TimeTagRange(double min, double max)
        {
            Min = double.IsNaN(min) ? 0 : min;
            Max = double.IsNaN(max) ? 0 : max;
        }

        public double Min { get; set; }
        public double Max { get; set; }
        public double Width => Max - Min;

        public double Center => (Min + Max) * 0.5;

        public override bool Equals(object obj)
        {
            if (!(obj is TimeTagRange r))
            {
                return false;
            }

            // Each bound is compared on its own, so both Min and Max must lie within the
            // tolerance.
            return 
                // Accuracy within 100 microseconds
                   Math.Abs(this.Min - r.Min) < 1e-4 
                && Math.Abs(this.Max - r.Max) < 1e-4;
        }

        public override int GetHashCode()
        {
            var hashCode = 1537547080;
            hashCode = hashCode * -1521134295 + Min.GetHashCode();
            hashCode = hashCode * -1521134295 + Max.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// EqualityComparer.Default makes two nulls equal and a null unequal to any instance before
        /// calling Equals.
        /// </summary>
        public static bool operator ==(TimeTagRange range1, TimeTagRange range2)
        {
            return EqualityComparer<TimeTagRange>.Default.Equals(range1, range2);
        }

        public static bool operator !=(TimeTagRange range1, TimeTagRange range2)
        {
            return !(range1 == range2);
        }
    }
}
