/*
 * Holds the A-scan view settings: appearance, which overlays to show, the grid cell counts and the
 * grid color. Equality compares all ten fields exactly, and the hash combines the same ten fields,
 * so equal setups always hash alike. Clone copies the fields one by one, and every field is a
 * value, so the copy is independent.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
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
			if (this == other)
			{
				return true;
			}
			// The first field that differs ends the check; every field is an enum, bool or int, so
			// no tolerance is involved.
			if (Appearance != other.Appearance || ShowReadings != other.ShowReadings || ShowEnvelope != other.ShowEnvelope || ShowSizingCurves != other.ShowSizingCurves || ShowTcgGainCurve != other.ShowTcgGainCurve || ShowReferenceAmplitude != other.ShowReferenceAmplitude || ShowGrid != other.ShowGrid || UltrasoundCellQuantity != other.UltrasoundCellQuantity || AmplitudeCellQuantity != other.AmplitudeCellQuantity || GridColor != other.GridColor)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			// The as cast turns any object that is not an AscanSetup into null, which the typed
			// Equals then reports as false.
			return Equals(other as AscanSetup);
		}

		public override int GetHashCode()
		{
			// The unchecked block lets the running hash wrap on overflow instead of throwing under
			// a checked build.
			unchecked
			{
				int hash = 17;
				// Starting from 17, each step multiplies by 23 and adds a field hash, so after
				// Appearance the value is 391 plus that hash, and field order changes the result.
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
