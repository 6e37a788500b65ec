/*
 * Describes a bar part by bounded radius and length plus a chosen scan orientation.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public interface IBar : IPart
    {
        IBoundedValue<double> Radius { get; }

        IBoundedValue<double> Length { get; }

        IChoiceValue<ScanOrientation> ScanOrientation { get; }
    }
}
