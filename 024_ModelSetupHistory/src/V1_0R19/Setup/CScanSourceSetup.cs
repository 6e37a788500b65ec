/*
 * Describes one C-scan data source as three flags (thickness, position, amplitude) and an optional
 * gate. Equals requires all four to match, with two null gates equal. GetHashCode mixes the same
 * four values, and Clone copies them.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using Enums;

	public class CScanSourceSetup : IEquatable<CScanSourceSetup>
	{
		public bool IsThickness;
		public bool IsPosition;
		public bool IsAmplitude;
		public GateID? Gate;

		public bool Equals(CScanSourceSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((CScanSourceSetup) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = IsThickness.GetHashCode();
				hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
				hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
				// A null Gate hashes as 0 through Nullable.GetHashCode, so the hash stays defined
				// when no gate is chosen.
				hashCode = (hashCode * 397) ^ Gate.GetHashCode();
				return hashCode;
			}
		}

		public CScanSourceSetup Clone()
		{
			return new CScanSourceSetup
			{
				IsThickness = IsThickness,
				IsPosition = IsPosition,
				IsAmplitude = IsAmplitude,
				Gate = Gate
			};
		}
	}
}
