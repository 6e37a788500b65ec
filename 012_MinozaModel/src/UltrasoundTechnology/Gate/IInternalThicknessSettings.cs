/*
 * Exposes the minimum and maximum thickness settings as bounded double values.
 */
using BaseUtil.Net.Value;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    internal interface IInternalThicknessSettings
    {
        IBoundedValue<double> MinimumThicknessValue { get; }

        IBoundedValue<double> MaximumThicknessValue { get; }
    }
}
