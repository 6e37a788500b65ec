/*
 * Holds three cursor display settings and gives them value semantics: two instances are equal when
 * every field matches, the hash is built from the same fields, and Clone produces an independent
 * copy that compares equal to its source.
 */
using System;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public Enums.CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return MovingMode == other.MovingMode
                   && ShowCursor == other.ShowCursor
                   && ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, and the typed overload turns that null
            // into false.
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in by multiplying the running value by 397 and XOR-ing in
                // the next hash; unchecked lets the product wrap instead of throwing.
                int hash = MovingMode.GetHashCode();
                hash = (hash * 397) ^ ShowCursor.GetHashCode();
                hash = (hash * 397) ^ ShowCursorValues.GetHashCode();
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
