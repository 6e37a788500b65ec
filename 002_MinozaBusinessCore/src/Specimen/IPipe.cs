/*
 * Describes a pipe part by bounded radii, thickness, length and angular opening, a scan
 * orientation, an optional weld and counterbores, an associated plate and a surface-to-volumetric
 * point converter.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public interface IPipe : IPart
    {
        double AngularOpeningCircumference { get; }

        IPlate Plate { get; }

        IBoundedValue<double> InnerRadius { get; }

        IBoundedValue<double> OuterRadius { get; }

        IBoundedValue<double> Thickness { get; }

        IBoundedValue<double> Length { get; }

        IBoundedValue<double> AngularOpening { get; }

        IChoiceValue<ScanOrientation> ScanOrientation { get; }

        IObservableValue<bool> HasWeld { get; }
        IWeld Weld { get; }

        IObservableValue<bool> HasCounterbore { get; }
        /// <summary>
        /// Keyed by corner, so there is at most one counterbore per CounterboreType.
        /// </summary>
        IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores { get; }

        IVolumetricPositionConverter VolumetricPositionConverter { get; }
    }
}
