using System;
using ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Configuration of A-scan indication.
    /// </summary>
    public class AscanSetup: IEquatable<AscanSetup>
    {
        /// <summary>
        /// A-scan appearance type
        /// </summary>
        public AscanAppearanceType Appearance;
        /// <summary>
        /// true for showing measurement readings on A-scan indication, otherwise false 
        /// </summary>
        public bool ShowReadings;
        /// <summary>
        /// true for showing envelope on A-scan indication, otherwise false 
        /// </summary>
        public bool ShowEnvelope;
        /// <summary>
        /// true for showing depth and amplitude sizing curves on A-scan indication, otherwise false 
        /// </summary>
        public bool ShowSizingCurves;
        /// <summary>
        /// true for showing TCG gain curve (time corrected gain) on A-scan indication, otherwise false
        /// </summary>
        public bool ShowTcgGainCurve;
        /// <summary>
        /// true for showing reference amplitude level on A-scan indication, otherwise false 
        /// </summary>
        public bool ShowReferenceAmplitude;
        /// <summary>
        /// true for showing grid on A-scan indication, otherwise false 
        /// </summary>
        public bool ShowGrid;
        /// <summary>
        /// number of cells along the ultrasound axis on A-scan indication
        /// </summary>
        public int UltrasoundCellQuantity;
        /// <summary>
        /// number of cells along the amplitude axis on A-scan indication
        /// </summary>
        public int AmplitudeCellQuantity;
        /// <summary>
        /// A-scan grid color style type
        /// </summary>
        public AscanGridColorType GridColor;

        #region Implementation of IEquatable<AscanSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(AscanSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: equal without comparing fields.
            if (this == other)
            {
                return true;
            }

            // Every field is a bool, an int or an enum, so exact comparison is enough and no
            // floating-point tolerance applies.
            return
                Appearance == other.Appearance &&
                ShowReadings == other.ShowReadings &&
                ShowEnvelope == other.ShowEnvelope &&
                ShowSizingCurves == other.ShowSizingCurves &&
                ShowTcgGainCurve == other.ShowTcgGainCurve &&
                ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                ShowGrid == other.ShowGrid &&
                UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                GridColor == other.GridColor;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // The as-cast yields null for an unrelated type, and the typed Equals then returns
            // false for it. A derived instance passes the cast and is compared on these fields
            // only.
            return Equals(other as AscanSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            unchecked
            {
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

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public AscanSetup Clone()
        {
            // All fields are value types, so this member-wise copy shares no state with the
            // original.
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
                GridColor = GridColor,
            };
        }
    }
}
