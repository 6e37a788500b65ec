/*
 * Stores the A-scan display choices: an appearance, seven visibility switches, two cell counts and
 * a grid color. Equality compares all ten fields exactly, the hash mixes the same ten fields, and
 * Clone copies them one for one. Equals(object) casts with as, so a null or differently typed
 * object yields false, while an instance of a subclass is still compared by these fields.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;

        public Boolean ShowReadings;

        public Boolean ShowEnvelope;

        public Boolean ShowSizingCurves;

        public Boolean ShowTcgGainCurve;

        public Boolean ShowReferenceAmplitude;

        public Boolean ShowGrid;

        public Int32 UltrasoundCellQuantity;

        public Int32 AmplitudeCellQuantity;

        public AscanGridColorType GridColor;

        public bool Equals(AscanSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Appearance == other.Appearance
                   && ShowReadings == other.ShowReadings
                   && ShowEnvelope == other.ShowEnvelope
                   && ShowSizingCurves == other.ShowSizingCurves
                   && ShowTcgGainCurve == other.ShowTcgGainCurve
                   && ShowReferenceAmplitude == other.ShowReferenceAmplitude
                   && ShowGrid == other.ShowGrid
                   && UltrasoundCellQuantity == other.UltrasoundCellQuantity
                   && AmplitudeCellQuantity == other.AmplitudeCellQuantity
                   && GridColor == other.GridColor;
        }

        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Start at 17, then for each field multiply by 23 and add its hash, wrapping on
                // overflow inside unchecked. Example for the first two fields, with Appearance
                // hashing to 0 and ShowReadings true: 17*23 + 0 = 391, then 391*23 + 1 = 8994.
                int hash = 17;
                hash = hash * 23 + Appearance.GetHashCode();
                hash = hash * 23 + ShowReadings.GetHashCode();
                hash = hash * 23 + ShowEnvelope.GetHashCode();
                hash = hash * 23 + ShowSizingCurves.GetHashCode();
                hash = hash * 23 + ShowTcgGainCurve.GetHashCode();
                hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
                hash = hash * 23 + ShowGrid.GetHashCode();
                hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
                hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
                hash = hash * 23 + GridColor.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Every field is a value type, so the copy shares no state with the original; a field left
        /// out here would keep its default value in the copy.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup
                       {
                           Appearance = Appearance,
                           ShowReadings = ShowReadings,
                           ShowEnvelope = ShowEnvelope,
                           ShowSizingCurves = ShowSizingCurves,
                           ShowTcgGainCurve = ShowTcgGainCurve,
                           ShowReferenceAmplitude = ShowReferenceAmplitude,
                           ShowGrid = ShowGrid,
                           UltrasoundCellQuantity = UltrasoundCellQuantity,
                           AmplitudeCellQuantity = AmplitudeCellQuantity,
                           GridColor = GridColor
                       };
        }
    }
}
