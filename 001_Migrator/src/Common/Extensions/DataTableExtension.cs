/*
 * Splits any sequence into consecutive lists of at most chunkSize items, the last holding the
 * remainder: ten items with size 4 give 4, 4 and 2. The input is copied to a list once, on first
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Migrator.Common.Extensions
{
    public static class DataTableExtension
    {
        public static IEnumerable<IEnumerable<T>> ToChunks<T>(this IEnumerable<T> enumerable,
                                                  Int32 chunkSize)
        {
            int count = 0;
            var list = enumerable.ToList();
            count = list.Count;

            for (int i = 0; i < count; i += chunkSize)
            {
                var range = count - i;
                var itemsToTake = Math.Min(chunkSize, range);
                yield return list.GetRange(i, itemsToTake);
            }
        }
    }
}
