/*
 * Appends one element to the end of a sequence, lazily, by concatenating a one-element array.
 */
using System.Collections.Generic;
using System.Linq;

namespace MuSNATProcessAnalyzerGUI.Helper
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> ConcatOne<T>(this IEnumerable<T> enumerable, T element)
        {
            return enumerable.Concat(new[] { element });
        }
    }
}
