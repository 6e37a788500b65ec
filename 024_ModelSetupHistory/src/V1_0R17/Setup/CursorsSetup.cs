namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using Enums;

    /// <summary>
    /// Cursor display and movement options. Clone copies all three fields by value.
    /// </summary>
    public class CursorsSetup: IEquatable<CursorsSetup> {
        ///<summary>Type of element translation</summary>
        public CursorMovingMode MovingMode;

        ///<summary>True if cursor are displayed</summary>
        public bool ShowCursor;

        ///<summary>True if value of currently show cursor are displayed. Length and value of current indications are
        /// affected</summary>
        public bool ShowCursorValues;

        ///<summary>Compare current cursor setup to other</summary>
        public bool Equals(CursorsSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // All three fields must match. ShowCursorValues counts even while ShowCursor is false.
            return MovingMode == other.MovingMode && ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// Objects of another type fall to null through the as-cast and compare as unequal.
        /// </summary>
        public override bool Equals(object other) => Equals(other as CursorsSetup);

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

        ///<summary>Clone cursor setup</summary>
        public CursorsSetup Clone()
            => new CursorsSetup {MovingMode = MovingMode, ShowCursor = ShowCursor,
                                 ShowCursorValues = ShowCursorValues};
    }
}
