using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify parameter to generate conventional <see cref="BeamConfiguration"/>
    /// </summary>
    public interface IConventionalBeamGenerationParameters : ICommonBeamGenerationParameters
    {
        /// <summary>
        /// Gets or sets the conventional probe.
        /// </summary>
        IConventionalProbe Probe { get; set; }

        /// <summary>
        /// Gets the angle beam [deg].
        /// </summary>
        IBoundedValue<double> RefractedAngle { get; }

        /// <summary>
        /// Gets the beam scan offset [m].
        /// </summary>
        IBoundedValue<double> BeamScanOffset { get; }

        /// <summary>
        /// Gets the beam index offset.
        /// </summary>
        IBoundedValue<double> BeamIndexOffset { get; }

        /// <summary>
        /// Gets or sets the reference point of the wedge in millimeter
        /// </summary>
        double ReferencePoint { get; set; }
    }
}
