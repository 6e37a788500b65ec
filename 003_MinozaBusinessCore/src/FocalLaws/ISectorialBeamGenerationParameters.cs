/*
 * Adds sectorial sweep settings to the phased-array beam parameters. These are the first and last
 * refracted angles with a step, and a first element with an aperture, each held as a bounded
 * value.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface ISectorialBeamGenerationParameters : IPhasedArrayBeamGenerationParameters
    {
        IBoundedValue<double> FirstBeamRefractedAngle { get; }

        IBoundedValue<double> LastBeamRefractedAngle { get; }

        IBoundedValue<double> BeamRefractedAngleStep { get; }

        IBoundedValue<int> FirstElement { get; }

        IBoundedValue<int> ElementAperture { get; }
    }
}
