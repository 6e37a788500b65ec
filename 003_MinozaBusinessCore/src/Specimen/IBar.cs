/*
 * Bar part defined by a bounded radius and length and a scan orientation choice, on top of IPart.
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
