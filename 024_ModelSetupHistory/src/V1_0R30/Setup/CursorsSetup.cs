/*
 * Holds the cursor moving mode and two visibility flags. Equals compares them exactly, GetHashCode
 * uses the same three fields, and Clone copies them.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other == null)
                return false;
            // No == operator is declared here, so this is a reference check for comparing an
            // instance with itself.
            if (this == other)
                return true;
            return
                this.MovingMode == other.MovingMode &&
                this.ShowCursor == other.ShowCursor &&
                this.ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other) => Equals(other as CursorsSetup);

        /// <summary>
        /// Uses seed 17 and multiplier 23 over the fields Equals reads, so equal setups hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        public CursorsSetup Clone() => new CursorsSetup()
        {
            MovingMode = this.MovingMode,
            ShowCursor = this.ShowCursor,
            ShowCursorValues = this.ShowCursorValues,
        };
    }
}
