using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify all needed parameters to generate sectorial focalization laws
    /// </summary>
    public interface ISectorialBeamGenerationParameters : IPhasedArrayBeamGenerationParameters
    {
        /// <summary>
        /// Gets the first beam refracted angle [deg].
        /// </summary>
        IBoundedValue<double> FirstBeamRefractedAngle { get; }

        /// <summary>
        /// Gets the last beam refracted angle [deg].
        /// </summary>
        IBoundedValue<double> LastBeamRefractedAngle { get; }

        /// <summary>
        /// Gets the beam refracted angle step [deg].
        /// </summary>
        IBoundedValue<double> BeamRefractedAngleStep { get; }

        /// <summary>
        /// Gets the first element.
        /// </summary>
        IBoundedValue<int> FirstElement { get; }

        /// <summary>
        /// Gets the element aperture.
        /// </summary>
        IBoundedValue<int> ElementAperture { get; }

        /// <summary>
        /// Gets the first beam skew angle [deg].
        /// </summary>
        double FirstBeamSkewAngle { get; set; }

        /// <summary>
        /// Gets the last beam skew angle [deg].
        /// </summary>
        double LastBeamSkewAngle { get; set; }

        /// <summary>
        /// Gets the beam skew angle step [deg].
        /// </summary>
        double BeamSkewAngleStep { get; set; }
    }
}
