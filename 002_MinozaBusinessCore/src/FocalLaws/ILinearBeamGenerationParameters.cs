using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify all needed parameters to generate linear focalization laws
    /// </summary>
    public interface ILinearBeamGenerationParameters : IPhasedArrayBeamGenerationParameters, ICommonBeamGenerationParameters
    {
        /// <summary>
        /// Gets the beam refracted angle [deg].
        /// </summary>
        IBoundedValue<double> BeamRefractedAngle { get; }

        /// <summary>
        /// Gets the first element.
        /// </summary>
        IBoundedValue<int> FirstElement { get; }

        /// <summary>
        /// Gets the last element.
        /// </summary>
        IBoundedValue<int> LastElement { get; }

        /// <summary>
        /// Gets the element step.
        /// </summary>
        IBoundedValue<double> ElementStep { get; }

        /// <summary>
        /// Gets the element aperture.
        /// </summary>
        IBoundedValue<int> ElementAperture { get; }
    }
}
