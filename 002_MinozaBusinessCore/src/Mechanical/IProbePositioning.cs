/*
 * Placement of one probe, pulser or receiver, on a connector and assembly. It holds a bounded scan
 * offset, index offset and skew, a wedge orientation with its own change event, and plate
 * placement. It can also export and import its setup.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.BusinessCore.Mechanical
{
    public interface IProbePositioning
    {
        event ProbePositioningChangedHandler ValuePropertyChanged;

        ConnectorIdentifier ConnectorIdentifier { get; }

        ProbeAssemblyIdentifier ProbeAssemblyIdentifier { get; }
        IBoundedValue<double> ScanOffset { get; }
        IBoundedValue<double> IndexOffset { get; }
        IBoundedValue<double> Skew { get; }
        WedgeOrientation WedgeOrientation { get; }
        event Action<WedgeOrientation> WedgeOrientationChanged;
        bool IsReceiver { get; }
        bool IsUnderPlate { get; set; }

        void SetSkewAngle(double value);
        void SetIndexOffset(double value);
        void SetScanOffset(double value);
        void ForceIndexOffsetChanged();
        /// <summary>
        /// isReceiver and adjustSkew are passed here as arguments, separate from the IsReceiver
        /// property.
        /// </summary>
        void SetIsOnPlate(bool isOnPlate, bool isReceiver, bool adjustSkew);
        /// <summary>
        /// ApplySetup and ExtractSetup move this state into and out of a ProbePositioningSetup.
        /// </summary>
        void ApplySetup(ProbePositioningSetup newSetup);
        ProbePositioningSetup ExtractSetup();
    }
}
