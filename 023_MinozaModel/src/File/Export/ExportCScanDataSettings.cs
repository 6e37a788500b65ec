/*
 * Export settings for C-scan data that add two gate choices, a position converter and per-context
 * angles to the shared fields; unlike the base fields these are settable, and they stay null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace Minoza.Model.File.Export
{
    using Tool;

    public class ExportCScanDataSettings : ExportDataSettings
    {
        public GateSettings FirstGate { get; set; }
        public GateSettings SecondGate { get; set; }
        public IPositionConverter PositionConverter { get; set; }
        public Dictionary<int, double> ContextAngles { get; set; }

        public ExportCScanDataSettings(string filePath, string dataFileName, DateTime dataFileDate, int amplitudeMultiplier)
            : base(filePath, dataFileName, dataFileDate, amplitudeMultiplier)
        {
        }
    }
}
