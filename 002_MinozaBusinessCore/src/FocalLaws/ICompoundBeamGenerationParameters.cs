using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify all needed parameters to generate compound focalization laws
    /// </summary>
    public interface ICompoundBeamGenerationParameters : IPhasedArrayBeamGenerationParameters, ICommonBeamGenerationParameters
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
        /// Gets the last element.
        /// </summary>
        IBoundedValue<int> LastElement { get; }

        /// <summary>
        /// Gets the element aperture.
        /// </summary>
        IBoundedValue<int> ElementAperture { get; }
    }
}
