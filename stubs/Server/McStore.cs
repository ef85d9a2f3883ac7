// Stand-in MC server's memory, not the real server: the records that the stand-in server classes
// write and read, kept in memory as a server's database would keep them, and its settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIn.Server
{
    /// <summary>
    /// All state of the stand-in MC server. Reset() gives tests a new, empty server.
    /// </summary>
    public class McStore
    {
        /// <summary>
        /// The stand-in's data folder (setting): version files live under dataver/{tagId}.
        /// </summary>
        public static string DataFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mcdata");

        public static McStore Data { get; private set; } = new McStore();

        public static void Reset()
        {
            Data = new McStore();
        }

        public readonly Dictionary<string, int> FileServerVersions = new Dictionary<string, int>();

        public readonly Dictionary<string, List<string>> HostCommands = new Dictionary<string, List<string>>();
    }

    /// <summary>
    /// Reads of what was never written answer the default.
    /// </summary>
    public static class StoreExtensions
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> records, TKey key)
        {
            TValue value;
            return key != null && records.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> records, TKey key) where TValue : new()
        {
            TValue value;
            if (!records.TryGetValue(key, out value))
            {
                records[key] = value = new TValue();
            }
            return value;
        }
    }
}
