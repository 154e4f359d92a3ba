/*
 * Adds a ForEach extension that walks any sequence at once and calls the action on each element in
 * enumeration order.
 */
namespace SignalIslandCommon
{
    using System;
    using System.Collections.Generic;

    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T t in source)
            {
                action(t);
            }
        }
    }
}
