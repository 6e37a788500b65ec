/*
 * Holds Ascan options: an appearance, seven show/hide flags, two cell counts and a grid color,
 * with value equality, a hash and a copy. Equals compares all ten fields exactly, and GetHashCode
 * folds the same ten so equal instances hash alike. Every field is a value type, so the
 * field-by-field copy in Clone is already independent of the source.
 */
using System;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;

        public bool ShowReadings;

        public bool ShowEnvelope;

        public bool ShowSizingCurves;

        public bool ShowTcgGainCurve;

        public bool ShowReferenceAmplitude;

        public bool ShowGrid;

        public int UltrasoundCellQuantity;

        public int AmplitudeCellQuantity;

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
            // Using as instead of a GetType check lets an instance of a derived type compare equal
            // by these fields; null or any other type becomes null and returns false.
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Because * binds tighter than ^, each step is (previous * 397) ^ next field, so a
                // field's position affects its contribution; unchecked lets the products wrap.
                return (((((((((Appearance.GetHashCode() * 397) ^ ShowReadings.GetHashCode()) * 397 ^ ShowEnvelope.GetHashCode()) * 397 ^ ShowSizingCurves.GetHashCode()) * 397 ^ ShowTcgGainCurve.GetHashCode()) * 397 ^ ShowReferenceAmplitude.GetHashCode()) * 397 ^ ShowGrid.GetHashCode()) * 397 ^ UltrasoundCellQuantity.GetHashCode()) * 397 ^ AmplitudeCellQuantity.GetHashCode()) * 397 ^ GridColor.GetHashCode();
            }
        }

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
