/*
 * Pipe part described by a bounded inner radius, outer radius, thickness, length and angular
 * opening. It adds a scan orientation choice, a weld and counterbores, each switched by an
 * observable flag, and a surface/volumetric point converter. It also exposes an IPlate, the same
 * type used for flat specimens.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public interface IPipe : IPart
    {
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
        /// Keyed by corner position. See CounterboreType.
        /// </summary>
        IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores { get; }

        IVolumetricPositionConverter VolumetricPositionConverter { get; }
    }
}
