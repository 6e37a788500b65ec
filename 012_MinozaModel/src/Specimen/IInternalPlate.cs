/*
 * Re-declares InternalThickness with new, typed as the concrete NumericProperty of double.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    public interface IInternalPlate : IPlate
    {
        new NumericProperty<double> InternalThickness { get; }

    }
}
