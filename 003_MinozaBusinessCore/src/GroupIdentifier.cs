/*
 * Holds a group id together with a mutable programming index. Equality and the hash code use only
 * Identifier, so changing ProgrammingIndex leaves a stored instance findable in hashed
 * collections.
 */
using System;

namespace Minoza.BusinessCore
{
    public sealed class GroupIdentifier
    {
        public GroupIdentifier(uint id, uint programmingIndex)
        {
            Identifier = id;
            ProgrammingIndex = programmingIndex;
        }

        public uint Identifier { get; }

        public uint ProgrammingIndex { get; set; }

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            // Null or an object that is not a GroupIdentifier gives false.
            return (obj as GroupIdentifier)?.Equals(this) ?? false;
        }

        public bool Equals(GroupIdentifier other)
        {
            return !ReferenceEquals(other, null) && Identifier == other.Identifier;
        }

        public override int GetHashCode()
        {
            return (int)Identifier;
        }

        public override string ToString()
        {
            return string.Format("ID: {0}, index: {1}", Identifier, ProgrammingIndex);
        }

        #endregion
    }
}
