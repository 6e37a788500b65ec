using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Inspection.Encoder;

namespace Minoza.Model.Inspection
{
    /// <summary>
    /// The inspection: how the probes are moved over the part (scan and index axes, encoders, patches).
    /// </summary>
    public interface IInspection
    {
        IChoiceProperty<InspectionType> Type { get; }

        /// <summary>
        /// The patch covering the whole inspection.
        /// </summary>
        IGlobalPatch Patch { get; }

        INumericProperty<double> ScanPosition { get; }

        INumericProperty<double> IndexPosition { get; }

        /// <summary>
        /// The encoder chosen for each axis.
        /// </summary>
        IObservableReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>> ConfiguredEncoders { get; }

        /// <summary>
        /// Starts a new inspection from the preset positions.
        /// </summary>
        void Start();
    }
}
