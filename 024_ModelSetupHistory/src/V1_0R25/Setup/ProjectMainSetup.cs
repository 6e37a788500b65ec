/*
 * Defines how thickness is measured. ThicknessSourceSetup names two gate readings, each made of a
 * gate ID, an event type and a peak type. ThicknessSettingsSetup wraps one such source together
 * with minimum and maximum thickness bounds. Both types compare by value and copy through Clone,
 * and the settings type hands source comparison and copying to the source type. Every source field
 * is nullable, so an unset reading stays distinct from one set to its default value.
 */
using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class ThicknessSourceSetup
    {
        public GateID? FirstGateId;

        public GateEventType? FirstEventType;

        public GatePeakType? FirstPeakType;

        public GateID? SecondGateId;

        public GateEventType? SecondEventType;

        public GatePeakType? SecondPeakType;

        public bool Equals(ThicknessSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            GateID? gateId = FirstGateId;
            GateID? otherGateId = other.FirstGateId;
            // Each nullable field must match on both value and presence: two nulls match, but null
            // against a set value fails even when that value is the default. Fields are checked in
            // this order: first gate, event and peak, then second gate, peak and event. The first
            // mismatch falls through to false.
            if (((gateId.GetValueOrDefault() == otherGateId.GetValueOrDefault()) & (gateId.HasValue == otherGateId.HasValue)) != false)
            {
                GateEventType? eventType = FirstEventType;
                GateEventType? otherEventType = other.FirstEventType;
                if (((eventType.GetValueOrDefault() == otherEventType.GetValueOrDefault()) & (eventType.HasValue == otherEventType.HasValue)) != false)
                {
                    GatePeakType? peakType = FirstPeakType;
                    GatePeakType? otherPeakType = other.FirstPeakType;
                    if (((peakType.GetValueOrDefault() == otherPeakType.GetValueOrDefault()) & (peakType.HasValue == otherPeakType.HasValue)) != false)
                    {
                        gateId = SecondGateId;
                        otherGateId = other.SecondGateId;
                        if (((gateId.GetValueOrDefault() == otherGateId.GetValueOrDefault()) & (gateId.HasValue == otherGateId.HasValue)) != false)
                        {
                            peakType = SecondPeakType;
                            otherPeakType = other.SecondPeakType;
                            if (((peakType.GetValueOrDefault() == otherPeakType.GetValueOrDefault()) & (peakType.HasValue == otherPeakType.HasValue)) != false)
                            {
                                eventType = SecondEventType;
                                otherEventType = other.SecondEventType;
                                // This is the last field, so its result is the answer; every
                                // earlier field has already matched.
                                return eventType.GetValueOrDefault() == otherEventType.GetValueOrDefault() & eventType.HasValue == otherEventType.HasValue;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ModelSetupHistory.V1_0R25.Setup.ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // The hash is seeded with 17 and multiplied by 31 for each field. The arithmetic
                // is unchecked so overflow wraps, and an unset nullable hashes as 0.
                hash = hash * 31 + FirstGateId.GetHashCode();
                hash = hash * 31 + FirstEventType.GetHashCode();
                hash = hash * 31 + FirstPeakType.GetHashCode();
                hash = hash * 31 + SecondGateId.GetHashCode();
                hash = hash * 31 + SecondEventType.GetHashCode();
                hash = hash * 31 + SecondPeakType.GetHashCode();
                return hash;
            }
        }

        public ModelSetupHistory.V1_0R25.Setup.ThicknessSourceSetup Clone()
        {
            return new ModelSetupHistory.V1_0R25.Setup.ThicknessSourceSetup
            {
                FirstGateId = FirstGateId,
                FirstEventType = FirstEventType,
                FirstPeakType = FirstPeakType,
                SecondGateId = SecondGateId,
                SecondPeakType = SecondPeakType,
                SecondEventType = SecondEventType
            };
        }
    }

    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;

        public double MaximumThickness;

        public ModelSetupHistory.V1_0R25.Setup.ThicknessSourceSetup ThicknessSource;

        public bool Equals(ModelSetupHistory.V1_0R25.Setup.ThicknessSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            // A null source on this side against a set one on the other fails at once. When both
            // sources are null, the result depends only on the thickness bounds.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }
            // The bounds use approximate comparison from BaseUtil.Net.Math.Comparison, so tiny
            // floating point differences still count as equal.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness))
            {
                // A set source is compared through ThicknessSourceSetup.Equals, which returns
                // false when the other side's source is null.
                if (ThicknessSource != null)
                {
                    return ThicknessSource.Equals(other.ThicknessSource);
                }
                return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this == obj)
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelSetupHistory.V1_0R25.Setup.ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses only the two bounds; the source takes no part in it.
            return MinimumThickness.GetHashCode() * 397 ^ MaximumThickness.GetHashCode();
        }

        /// <summary>
        /// The null-conditional operator keeps a null source null, and a set source is cloned
        /// rather than shared.
        /// </summary>
        public ModelSetupHistory.V1_0R25.Setup.ThicknessSettingsSetup Clone()
        {
            return new ModelSetupHistory.V1_0R25.Setup.ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }
}
