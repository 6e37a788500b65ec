/*
 * Stores A-scan display settings as a value object. Equals compares all eight fields, GetHashCode
 * mixes the same fields, and Clone copies them one by one. Every field is a value type or an enum,
 * so the copy shares no state with the source.
 */
using System;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public ModelSetupHistory.V1_0R24.Setup.Enums.AscanAppearanceType Appearance;

        public bool ShowReadings;

        public bool ShowEnvelope;

        public bool ShowReferenceAmplitude;

        public bool ShowGrid;

        public int UltrasoundCellQuantity;

        public int AmplitudeCellQuantity;

        public ModelSetupHistory.V1_0R24.Setup.Enums.AscanGridColorType GridColor;

        public bool Equals(AscanSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            return Appearance == other.Appearance && ShowReadings == other.ShowReadings && ShowEnvelope == other.ShowEnvelope && ShowReferenceAmplitude == other.ShowReferenceAmplitude && ShowGrid == other.ShowGrid && UltrasoundCellQuantity == other.UltrasoundCellQuantity && AmplitudeCellQuantity == other.AmplitudeCellQuantity && GridColor == other.GridColor;
        }

        /// <summary>
        /// The as-cast sends a null or non-AscanSetup argument to the typed overload as null, which
        /// returns false. A derived instance may still compare equal by its fields.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as ModelSetupHistory.V1_0R24.Setup.AscanSetup);
        }

        public override int GetHashCode()
        {
            // Unchecked arithmetic lets the running hash wrap on overflow instead of throwing when
            // the project is built with overflow checking.
            unchecked
            {
                // The hash is seeded with 17 and multiplied by 23 for each field. With every field
                // at its default (each hashing to 0), the result is 17 multiplied by 23 eight
                // times, wrapped to 32 bits.
                int hash = 17;
                hash = hash * 23 + Appearance.GetHashCode();
                hash = hash * 23 + ShowReadings.GetHashCode();
                hash = hash * 23 + ShowEnvelope.GetHashCode();
                hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
                hash = hash * 23 + ShowGrid.GetHashCode();
                hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
                hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
                hash = hash * 23 + GridColor.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// A new field must be added to Equals, GetHashCode and Clone together. Otherwise copies
        /// and comparisons drop it without any error.
        /// </summary>
        public ModelSetupHistory.V1_0R24.Setup.AscanSetup Clone()
        {
            return new ModelSetupHistory.V1_0R24.Setup.AscanSetup
            {
                Appearance = Appearance,
                ShowReadings = ShowReadings,
                ShowEnvelope = ShowEnvelope,
                ShowReferenceAmplitude = ShowReferenceAmplitude,
                ShowGrid = ShowGrid,
                UltrasoundCellQuantity = UltrasoundCellQuantity,
                AmplitudeCellQuantity = AmplitudeCellQuantity,
                GridColor = GridColor
            };
        }
    }
}
