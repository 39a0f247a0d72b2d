/*
 * Small text helpers: joining strings with a separator, and formatting doubles and floats as
 * culture-invariant text.
 */
using System.Collections.Generic;
using System.Globalization;

namespace MuSNATProcessAnalyzerGUI.Helper
{
    public static class StringExtensions
    {
        public static string JoinToString(this IEnumerable<string> enumerable, string seperator)
        {
            return string.Join(seperator, enumerable);
        }
        /// <summary>
        /// Invariant culture always writes '.' as the decimal separator, so 1.5 stays "1.5" under
        /// any user locale.
        /// </summary>
        public static string DbString(this double val)
        {
            return val.ToString(CultureInfo.InvariantCulture);
        }
        public static string DbString(this float val)
        {
            return val.ToString(CultureInfo.InvariantCulture);
        }
    }
}
