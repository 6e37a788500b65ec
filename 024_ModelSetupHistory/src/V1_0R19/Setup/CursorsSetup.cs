/*
 * Holds cursor options: a moving mode and two visibility flags. Equals compares all three,
 * GetHashCode mixes the same three, and Clone copies them as values.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using Enums;

	public class CursorsSetup : IEquatable<CursorsSetup>
	{
		public CursorMovingMode MovingMode;
		public bool ShowCursor;
		public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return MovingMode == other.MovingMode && 
                ShowCursor == other.ShowCursor && 
                ShowCursorValues == other.ShowCursorValues;
		}

        public override bool Equals(object other)
        {
            return this.Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds with 17, then multiplies by 23 and adds each field's hash in order.
                // Unchecked lets the arithmetic wrap on overflow instead of throwing.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        public CursorsSetup Clone()
		{
			return new CursorsSetup
			{
				MovingMode = MovingMode,
				ShowCursor = ShowCursor,
				ShowCursorValues = ShowCursorValues
			};
		}
	}
}
