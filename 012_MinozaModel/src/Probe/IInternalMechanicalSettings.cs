/*
 * Adds internal setters for the index offset, scan offset, skew angle and probe-assembly state to
 * the public mechanical settings, plus an internal skew-angle-changed event.
 */
using Minoza.BusinessCore.Mechanical;
using System;

namespace Minoza.Model.Probe
{
    internal interface IInternalMechanicalSettings : IMechanicalSettings
    {
        event EventHandler<SkewAngleChangedEventArgs> InternalSkewAngleChanged;

        IProbePositioning ProbePositioning { get; }

        void SetIndexOffset(double value);

        void SetScanOffset(double value);

        void SetSkewAngle(double value);

        void SetProbeAssemblyState(bool hasReceiver, bool isCentered);
    }
}
