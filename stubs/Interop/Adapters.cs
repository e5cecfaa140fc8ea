// Stand-in for the .NET Native interop runtime: the adapter that serves a managed read-only
// dictionary to native callers as a Windows Runtime map view.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class IMapView_CCWAdapter
    {
        public static uint get_Size<K, V>(IReadOnlyDictionary<K, V> map) => (uint)map.Count;

        public static bool HasKey<K, V>(IReadOnlyDictionary<K, V> map, K key) => map.ContainsKey(key);

        /// <summary>Splits the view, in key order, into two halves; a view of fewer than two items gives none.</summary>
        public static void Split<K, V>(IReadOnlyDictionary<K, V> map, out IReadOnlyDictionary<K, V> first, out IReadOnlyDictionary<K, V> second)
        {
            first = second = null;
            if (map.Count < 2) return;
            var ordered = map.OrderBy(pair => pair.Key).ToList();
            first = new ReadOnlyDictionary<K, V>(ordered.Take(ordered.Count / 2).ToDictionary(p => p.Key, p => p.Value));
            second = new ReadOnlyDictionary<K, V>(ordered.Skip(ordered.Count / 2).ToDictionary(p => p.Key, p => p.Value));
        }
    }
}
