using System;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the A-Scan setup.
    /// </summary>
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;

        /// <summary>Indicates if the A-Scan readings should be shown.</summary>
        public bool ShowReadings;

        /// <summary>Indicates if the envelope should be shown.</summary>
        public bool ShowEnvelope;

        /// <summary>Indicates if the sizing curves should be shown.</summary>
        public bool ShowSizingCurves;

        /// <summary>Indicates if the TCG gain curve should be shown.</summary>
        public bool ShowTcgGainCurve;

        /// <summary>Indicates if the reference amplitude should be shown.</summary>
        public bool ShowReferenceAmplitude;

        /// <summary>Indicates if the grid should be shown.</summary>
        public bool ShowGrid;

        /// <summary>Indicates the number of lines on the ultrasounds in the grid.</summary>
        public int UltrasoundCellQuantity;

        /// <summary>Indicates the number of lines on the amplitudes in the grid.</summary>
        public int AmplitudeCellQuantity;

        /// <summary>Indicates the color of the grid.</summary>
        public AscanGridColorType GridColor;

        #region Equality members

        /// <summary>
        /// Null is never equal. All ten settings must match exactly, including both cell quantities
        /// and the grid color.
        /// </summary>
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
            
            return Appearance == other.Appearance && 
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
        /// Anything that is not an AscanSetup becomes null through the as cast and compares
        /// unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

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
        /// This is a field-by-field copy of all ten settings. A field added to the class must be
        /// added here and in Equals, or cloning and comparison ignore it.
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
                GridColor = GridColor,
            };
        }

        #endregion
    }
}
