/*
 * Defines a thickness reading from one or two gate measures, where Measure1 is required and
 * Measure2 is optional. The static CreateNew helpers never modify their input. They return the
 * same source when the named gate is not involved, a rebuilt source when it is, or null when no
 * measure remains. Equality, hashing and ordering all work on the measures, so sources can be
 * compared, used as keys and sorted.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    public class ThicknessSource : IThicknessSource, System.IComparable
    {
        public ThicknessSource(IThicknessMeasure measure1, IThicknessMeasure measure2)
        {
            // Only the first measure is checked; a null Measure2 means a single-gate reading.
            if (measure1 == null)
            {
                throw new ArgumentNullException();
            }
            Measure1 = measure1;
            Measure2 = measure2;
        }

        public IThicknessMeasure Measure1 { get; }
        public IThicknessMeasure Measure2 { get; }

        public static IThicknessSource CreateNewWithDisabledGate(IThicknessSource thickness,
            GateID gateIdDisabled)
        {
            // A null source passes through as null in this helper and both helpers below.
            if (thickness == null)
            {
                return null;
            }

            // Disabling Measure1's gate promotes Measure2 to first place, or gives null when there
            // is no Measure2. Disabling Measure2's gate keeps Measure1 alone. If both measures use
            // the same gate, only the first is dropped, e.g. (A, A) becomes (A).
            if (thickness.Measure1.Gate == gateIdDisabled)
            {
                if (thickness.Measure2 == null)
                {
                    return null;
                }
                return new ThicknessSource(thickness.Measure2, null);
            }

            if ((thickness.Measure2 != null) && (thickness.Measure2.Gate == gateIdDisabled))
            {
                return new ThicknessSource(thickness.Measure1, null);
            }

            return thickness;
        }

        public static IThicknessSource CreateNewWithGateEventChanged(IThicknessSource thickness, GateID gateIdThatChanged,
            GateEventType newEvent)
        {
            if (thickness == null)
            {
                return null;
            }

            // Only the first matching measure gets the new event, and its gate and peak type are
            // kept. If both measures share the gate, Measure2 keeps its old event.
            if (thickness.Measure1.Gate == gateIdThatChanged)
            {
                return new ThicknessSource(new ThicknessMeasure(thickness.Measure1.Gate, newEvent, thickness.Measure1.PeakType),
                                           thickness.Measure2);
            }

            if ((thickness.Measure2 != null) && (thickness.Measure2.Gate == gateIdThatChanged))
            {
                var measure2 = new ThicknessMeasure(thickness.Measure2.Gate, newEvent, thickness.Measure2.PeakType);
                return new ThicknessSource(thickness.Measure1, measure2);
            }

            return thickness;
        }

        public static IThicknessSource CreateNewWithGatePeakTypeChanged(IThicknessSource thickness, GateID gateIdThatChanged,
            GatePeakType newType)
        {
            if (thickness == null)
            {
                return null;
            }

            // Uses the same matching rule as the event helper, but changes the peak type and keeps
            // the event.
            if (thickness.Measure1.Gate == gateIdThatChanged)
            {
                return new ThicknessSource(new ThicknessMeasure(thickness.Measure1.Gate, thickness.Measure1.Event, newType),
                                           thickness.Measure2);
            }

            if ((thickness.Measure2 != null) && (thickness.Measure2.Gate == gateIdThatChanged))
            {
                var measure2 = new ThicknessMeasure(thickness.Measure2.Gate, thickness.Measure2.Event, newType);
                return new ThicknessSource(thickness.Measure1, measure2);
            }

            return thickness;
        }

        public override string ToString()
        {
            // Two measures print joined by " - ", e.g. a peak on one gate and a crossing on
            // another give "gate^ - gate/".
            return (Measure2 != null) ? $"{Measure1} - {Measure2}" : Measure1.ToString();
        }

        private static bool ThicknessMeasureEquals(IThicknessMeasure thicknessMeasure1, IThicknessMeasure thicknessMeasure2)
        {
            // Null matches only null; otherwise the measure's own Equals decides.
            if (thicknessMeasure1 == null)
            {
                return thicknessMeasure2 == null;
            }

            return thicknessMeasure1.Equals(thicknessMeasure2);
        }

        public override bool Equals(object obj)
        {
            // Only another ThicknessSource can be equal, not other IThicknessSource
            // implementations.
            if (!(obj is ThicknessSource td))
            {
                return false;
            }

            return ThicknessMeasureEquals(Measure1, td.Measure1) && ThicknessMeasureEquals(Measure2, td.Measure2);
        }

        public override int GetHashCode()
        {
            int hash = 23;

            // A missing measure adds nothing to the hash.
            if (Measure1 != null)
            {
                hash = (13 * hash) + Measure1.GetHashCode();
            }

            if (Measure2 != null)
            {
                hash = (13 * hash) + Measure2.GetHashCode();
            }

            return hash;
        }

        public int CompareTo(object obj)
        {
            // Anything other than a ThicknessSource, including null, throws.
            if (!(obj is ThicknessSource thicknessSource))
            {
                throw new System.InvalidOperationException("Invalid object for comparison");
            }

            if (Equals(thicknessSource))
            {
                return 0;
            }

            // Different first measures are ordered by their text, using string.CompareTo, which is
            // culture-sensitive.
            if (!Measure1.Equals(thicknessSource.Measure1))
            {
                return Measure1.ToString().CompareTo(thicknessSource.Measure1.ToString());
            }

            // When the first measures are equal, a single-measure source sorts before a
            // two-measure one.
            if ((Measure2 != null) && (thicknessSource.Measure2 == null))
            {
                return 1;
            }

            if ((Measure2 == null) && (thicknessSource.Measure2 != null))
            {
                return -1;
            }

            // Both second measures exist here, and differing gates sort by numeric gate value,
            // lowest first.
            if (Measure2.Gate != thicknessSource.Measure2.Gate)
            {
                return (int)Measure2.Gate - (int)thicknessSource.Measure2.Gate;
            }

            // With the same second gate, the event order is reversed, so the higher numeric event
            // sorts first.
            return (int)thicknessSource.Measure2.Event - (int)Measure2.Event;
        }

        /// <summary>
        /// Compares by the gate's ushort value and returns true if any present measure uses that
        /// gate.
        /// </summary>
        public bool IsGateInThicknessSource(ushort gateId)
        {
            if (Measure2 == null)
            {
                return ((ushort)Measure1.Gate == gateId);
            }

            return ((ushort)Measure1.Gate == gateId) || ((ushort)Measure2.Gate == gateId);
        }
    }
}
