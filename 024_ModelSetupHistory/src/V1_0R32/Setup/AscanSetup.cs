/*
 * Holds A-scan display options and gives them value semantics. Equals compares every field,
 * GetHashCode mixes the same eight fields, and Clone copies them into a new instance. Because
 * equality and hashing use the same fields, two instances that compare equal also hash equal, as
 * long as neither is changed afterwards.
 */
using System;
using Enums = ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public Enums.AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowReferenceAmplitude;
        public bool ShowGrid;
        public int UltrasoundCellQuantity;
        public int AmplitudeCellQuantity;
        public Enums.AscanGridColorType GridColor;

        #region Equals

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
                && ShowReferenceAmplitude == other.ShowReferenceAmplitude
                && ShowGrid == other.ShowGrid
                && UltrasoundCellQuantity == other.UltrasoundCellQuantity
                && AmplitudeCellQuantity == other.AmplitudeCellQuantity
                && GridColor == other.GridColor;
        }

        /// <summary>
        /// Uses as, so an argument that is not an AscanSetup, including null, reaches the typed
        /// overload as null and yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        /// <summary>
        /// Starts at 17, and for each field multiplies by 23 before adding that field's hash. The
        /// unchecked block lets the product wrap on overflow instead of throwing. For example,
        /// after the first field the value is 17 * 23 + h = 391 + h, where h is the Appearance
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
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
        /// Assigns each of the eight fields one to one, so the clone compares equal to this
        /// instance right after it is made.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup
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

        #endregion
    }
}
