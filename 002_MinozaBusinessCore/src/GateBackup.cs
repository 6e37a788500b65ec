using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// This class can only contains the necessary to transform a during the transaction process related to prepared gate.
    /// When an event change on a Gate interface, be sure to put it also in this class.
    /// </summary>
    internal class GateBackup
    {
        /// <summary>
        /// Captures the values of the gate at construction; later gate changes do not update this
        /// copy.
        /// </summary>
        public GateBackup(IGate gate)
        {
            IsEnabled = gate.IsEnabled.Value;
            Configuration = gate.ConfigurationType.Value;
            StartInDepth = gate.CscanWindow.StartInDepth.Value;
            RangeInDepth = gate.CscanWindow.RangeInDepth.Value;
            // The time values are truncated to long, so any fractional part of the start and range
            // in time is lost.
            StartInTime = (long)gate.CscanWindow.StartInTime.Value;
            RangeInTime = (long)gate.CscanWindow.RangeInTime.Value;
            Threshold = gate.Threshold.Value;
            Source = gate.SynchronizationSource.Value;
        }

        public bool IsEnabled { get; }
        public GateConfigurationType Configuration { get; }

        public long StartInTime { get; }
        public long RangeInTime { get; }
        public double StartInDepth { get; }
        public double RangeInDepth { get; }
        public double Threshold { get; }
        public SynchronizationSource Source { get; }
    }
}
