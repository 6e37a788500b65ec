using System.Globalization;
using System.Xml.Serialization;

namespace Minoza.DiagnosticFoundation
{
    public class TimerAccumulation : Accumulation
    {
        /// <summary>
        /// Gives the nullable ratio a text form for XmlSerializer. Empty text means null, and
        /// formatting and parsing use the invariant culture.
        /// </summary>
        [XmlElement("ProcessRatio")]
        public string ProcessRatioAsText
        {
            get { return ProcessRatio == null ? null : ProcessRatio.Value.ToString("R", CultureInfo.InvariantCulture); }
            set { ProcessRatio = string.IsNullOrEmpty(value) ? (double?)null : double.Parse(value, CultureInfo.InvariantCulture); }
        }

        public TimerAccumulation()
        {
            IsTimer = true;
            // Starts at zero rather than null, so a new instance always serializes a ProcessRatio
            // element.
            ProcessRatio = 0;
        }

        public TimerAccumulation(string name, string unit = "") : base(name, unit)
        {
            IsTimer = true;
            ProcessRatio = 0;
        }
    }
}
