using BaseUtil.Net.Value;

using Minoza.Model.ValueValidation;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Beam position is always index offset plus scan offset, and skew is available against three
    /// references.
    /// </summary>
    public interface IBeamPositioning
    {
        /// <summary>
        /// The refracted beam angle.
        /// </summary>
        /// <remarks>
        /// FMC - Avoid using in FMC technology, since it is the virtual probe plane orientation and not the actual ultrasound plane orientation (which can change with SOS editing)
        /// </remarks>
        IBoundedValue<double> RefractedAngle { get; }

        /// <summary>
        /// The refracted beam angle relative to the probe (so, not factoring in the skew).
        /// </summary>
        /// <remarks>
        /// FMC - Avoid using in FMC technology, since it is the virtual probe plane orientation and not the actual ultrasound plane orientation (which can change with SOS editing)
        /// </remarks>
        double RefractedAngleRelativeToProbe { get; }

        /// <summary>
        /// Skew measured relative to the source axial displacement (the scan offset in the "zero reference").
        /// </summary>
        IBoundedValue<double> SkewRelativeToTransducer { get; }

        /// <summary>
        /// Skew measured relative to the emission point.
        /// </summary>
        IBoundedValue<double> SkewRelativeToProbe { get; }

        /// <summary>
        /// Skew measured relative to the univeral coordinate.
        /// </summary>
        IBoundedValue<double> SkewRelativeToMechanical { get; }

        /// <summary>
        /// Gets the focal law scan offset in the universe coordinate usiong its state.
        /// </summary>
        IBoundedValue<double> ScanOffsetRelativeToUniverse { get; }

        /// <summary>
        /// Gets the focal law index offset in the universe coordinate usiong its state.
        /// </summary>
        IBoundedValue<double> IndexOffsetRelativeToUniverse { get; }

        /// <summary>
        /// Index is a value independent of the position of the beam. the position of the beam is always calculate as index + scan.
        /// </summary>        
        double IndexOffset { get; }

        /// <summary>
        /// Scan offset is a value independent of the position of the beam. The position of the beam is always calculate as index + scan.
        /// </summary>        
        double ScanOffset { get; }

        /// <summary>
        /// Bounded limits may depend on state, so call this on every state change.
        /// </summary>
        void OnStateChanged(Minoza.Model.State state);
    }
}
