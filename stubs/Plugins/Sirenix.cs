// Stand-in for the Odin Inspector plug-in's LINQ helper (Sirenix.Utilities.ForEach).
using System;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
            return source;
        }
    }
}
