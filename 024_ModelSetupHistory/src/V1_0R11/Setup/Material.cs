/*
 * Holds two group-level setting types. CScanSourceSetup holds three flags and an optional gate id,
 * and GroupPositionSetup holds an ordered list of position setups. Each compares by value and
 * copies itself in Clone, field by field or element by element.
 */
namespace ModelSetupHistory.V1_0R11.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Enums;

	#region CScanSourceSetup
	public class CScanSourceSetup : IEquatable<CScanSourceSetup>
	{
		public bool IsThickness;
		public bool IsPosition;
		public bool IsAmplitude;
		public GateID? Gate;

		#region IEquatable<CScanSourceSetup>
		public bool Equals(CScanSourceSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return IsThickness == other.IsThickness
				&& IsPosition == other.IsPosition
				&& IsAmplitude == other.IsAmplitude
				&& Gate == other.Gate;
		}
		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }

			// The exact type check keeps an instance of a derived class from counting as equal to
			// a base instance.
			if (obj.GetType() != GetType()) { return false; }

			return Equals((CScanSourceSetup)obj);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				// Fields are folded in by multiplying by 397 and then XORing the next hash, and a
				// bool hashes to 1 or 0. With thickness on, position off, amplitude on and no
				// gate, the steps give 1, then 397, then 157608, then 62570376.
				var hashCode = IsThickness.GetHashCode();
				hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
				hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
				hashCode = (hashCode * 397) ^ Gate.GetHashCode();
				return hashCode;
			}
		}
		#endregion IEquatable<CScanSourceSetup>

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
	#endregion CScanSourceSetup

	#region GroupPosition
	public class GroupPositionSetup : IEquatable<GroupPositionSetup>
	{
		public List<PositionSetup> Positions = new List<PositionSetup>();

		#region IEquatable<GroupPositionSetup>
		/// <summary>
		/// Positions must match in order. The hash uses only the count, which equal lists always
		/// share.
		/// </summary>
		public bool Equals(GroupPositionSetup other) { return other != null && Positions.SequenceEqual(other.Positions); }
		public override bool Equals(object other) { return this.Equals(other as GroupPositionSetup); }
		public override int GetHashCode() { return Positions.Count.GetHashCode(); }
		#endregion IEquatable<GroupPositionSetup>

		public GroupPositionSetup Clone()
		{
			var positions = new List<PositionSetup>();

			foreach (var position in this.Positions)
			{
				positions.Add(position.Clone());
			}

			return new GroupPositionSetup
			{
				Positions = positions
			};
		}
	}
	#endregion
}
