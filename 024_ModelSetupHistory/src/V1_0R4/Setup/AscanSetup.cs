using System;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// AscanSetup representation.
    /// </summary>
    public class AscanSetup : IEquatable<AscanSetup>
    {
        /// <summary>
        /// Ascan Appearance Type.
        /// </summary>
        public AscanAppearanceType Appearance;

        /// <summary>
        /// Determines if the readings are shown or hidden.
        /// </summary>
        public bool ShowReadings;

        /// <summary>
        /// Determines if the Ascan envelope is shown or hidden.
        /// </summary>
        public bool ShowEnvelope;

        /// <summary>
        /// Determines if the Ascan sizing curves are shows or hidden.
        /// </summary>
        public bool ShowSizingCurves;

        /// <summary>
        /// Determines if the Ascan TCG gane curve is shown or hidden.
        /// </summary>
        public bool ShowTcgGainCurve;

        /// <summary>
        /// Determines if the Ascan refernece amplitude is shown or hidden.
        /// </summary>
        public bool ShowReferenceAmplitude;

        /// <summary>
        /// Determines if the A-scan grid is shown or hidden.
        /// </summary>
        public bool ShowGrid;

        /// <summary>
        /// Quantity of cells in the X axis of the grid.
        /// </summary>
        public int UltrasoundCellQuantity;

        /// <summary>
        /// Quantity of cells in the Y axis of the grid.
        /// </summary>
        public int AmplitudeCellQuantity;

        /// <summary>
        /// Color of the grid
        /// </summary>
        public AscanGridColorType GridColor;

        #region IEquatable

        /// <summary>
        /// Determines weather the specified object is type ADscanSetup and if all serialized parameters are equal
        /// to the current instance.
        /// </summary>
        public bool Equals(AscanSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every field is a value type and is compared exactly. The two cell quantities are
            // plain ints with no range check here.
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

        /// <summary>
        /// Determines weather the specified object is of type AScanSetup and if all serialized parameters are equal
        /// to the current instance.
        /// </summary>
        public override bool Equals(object other)
        {
            // The as cast gives null for a null argument or another type, and the typed overload
            // rejects null. Unlike the GetType check used in other setup classes, a derived
            // instance still passes this cast.
            return Equals(other as AscanSetup);
        }

        /// <summary>
        /// Get HashCode for the instance
        /// </summary>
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

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public AscanSetup Clone()
        {
            // All fields are value types, so this copy is fully independent of the original.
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

        #endregion
    }
}
