/*
 * Linear phased-array beam parameters: one refracted angle, first and last element, an element
 * step and an aperture, all as bounded values.
 */
using System;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface ILinearBeamGenerationParameters : IPhasedArrayBeamGenerationParameters, ICommonBeamGenerationParameters, IDisposable
    {
        IBoundedValue<double> BeamRefractedAngle { get; }
        IBoundedValue<int> FirstElement { get; }
        IBoundedValue<int> LastElement { get; }
        /// <summary>
        /// The element step is a double, while the first element, last element and aperture are
        /// ints.
        /// </summary>
        IBoundedValue<double> ElementStep { get; }
        IBoundedValue<int> ElementAperture { get; }
    }
}
