/*
 * Carries the changed probe positioning, the property name and its previous numeric value; Empty
 * is a shared instance with nulls and zero.
 */
using System;

namespace Minoza.BusinessCore.Mechanical
{
    public class ProbePositioningChangeEventArgs : EventArgs
    {
        public IProbePositioning ProbePositioning { get; }

        public string PropertyName { get; }

        public double PreviousValue { get; }

        public ProbePositioningChangeEventArgs(IProbePositioning positioning, string property, double previousValue)
        {
            ProbePositioning = positioning;
            PropertyName = property;
            PreviousValue = previousValue;
        }

        public static readonly ProbePositioningChangeEventArgs Empty = new ProbePositioningChangeEventArgs(null, null, 0);
    }
}
