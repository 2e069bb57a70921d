// Stand-in for the maker's telemetry library BelviLixPluginStatistics. The real one sends the
// collected statistics to the maker's telemetry server; this one keeps them on this machine only
// (in memory, and appended to a local file on flush) and sends nothing anywhere.
using System;
using System.Collections.Generic;
using System.IO;

namespace BelviLixPluginStatistics
{
    public class BelviLixPluginStatistics
    {
        private readonly List<PluginStats> pending = new List<PluginStats>();

        public TelemetryServer? Server { get; private set; }

        /// <summary>Statistics added since the last flush.</summary>
        public IList<PluginStats> Pending { get { return pending.AsReadOnly(); } }

        /// <summary>Local file the flushed statistics are appended to.</summary>
        public string StatisticsFile { get; set; } = Path.Combine(Path.GetTempPath(), "BelviLixPluginStatistics.log");

        public void InitializeStatistics(TelemetryServer server)
        {
            Server = server;
        }

        public void AddInsertStatistics(PluginStats stats)
        {
            Add("insert", stats);
        }

        public void AddUpdateStatistics(PluginStats stats)
        {
            Add("update", stats);
        }

        /// <summary>Writes the pending statistics to the local file and clears them.</summary>
        public void FlushStatistics()
        {
            if (Server == null)
                throw new InvalidOperationException("Statistics are not initialized.");
            if (pending.Count == 0)
                return;
            var lines = new List<string>();
            foreach (var s in pending)
                lines.Add(string.Join(";", DateTime.UtcNow.ToString("o"), Server, s.Kind, s.Action, s.ManufacturerName, s.ManufacturerId,
                    s.ModuleName, s.Platform, s.PlatformVersion, s.PluginName, s.PluginVersion, s.ProductCode, s.VariantCode));
            File.AppendAllLines(StatisticsFile, lines);
            pending.Clear();
        }

        private void Add(string kind, PluginStats stats)
        {
            if (Server == null)
                throw new InvalidOperationException("Statistics are not initialized.");
            stats.Kind = kind;
            pending.Add(stats);
        }
    }

    public enum TelemetryServer
    {
        Production
    }

    public enum Action
    {
        Insert,
        Open,
        Save,
        Uninstall
    }

    public class PluginStats
    {
        public Action Action { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerId { get; set; }
        public string ModuleName { get; set; }
        public string Platform { get; set; }
        public string PlatformVersion { get; set; }
        public string PluginName { get; set; }
        public string PluginVersion { get; set; }
        public string ProductCode { get; set; }
        public string VariantCode { get; set; }
        /// <summary>"insert" or "update": the list the statistics were added to.</summary>
        public string Kind { get; set; }
    }
}
