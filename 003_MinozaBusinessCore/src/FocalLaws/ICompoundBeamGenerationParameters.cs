/*
 * Compound phased-array beam parameters: a refracted angle range with a step, and an element range
 * with an aperture, all as bounded values.
 */
using System;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface ICompoundBeamGenerationParameters : IPhasedArrayBeamGenerationParameters, ICommonBeamGenerationParameters, IDisposable
    {
        IBoundedValue<double> FirstBeamRefractedAngle { get; }
        IBoundedValue<double> LastBeamRefractedAngle { get; }
        IBoundedValue<double> BeamRefractedAngleStep { get; }
        IBoundedValue<int> FirstElement { get; }
        IBoundedValue<int> LastElement { get; }
        IBoundedValue<int> ElementAperture { get; }
    }
}
