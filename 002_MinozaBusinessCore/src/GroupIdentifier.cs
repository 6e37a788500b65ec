using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// This class is required because there is no way to get the programming index back when being asked if an acquisition is selected.
    /// </summary>
    public sealed class GroupIdentifier
    {
        /// <summary>
        /// The group ID.
        /// </summary>
        public uint Identifier { get; }

        /// <summary>
        /// The group programming index.
        /// </summary>
        public uint ProgrammingIndex { get; set; }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="id">The group ID.</param>
        /// <param name="programmingIndex">The group programming index.</param>
        public GroupIdentifier(uint id, uint programmingIndex)
        {
            Identifier = id;
            ProgrammingIndex = programmingIndex;
        }

        /// <summary>
        /// Redefines <see cref="Object.Equals(object)"/> to take the group ID into account.
        /// </summary>
        /// <param name="obj">The object we are comparing to.</param>
        /// <returns>If obj is equal to this object.</returns>
        public override bool Equals(object obj)
        {
            // Only another GroupIdentifier can be equal. Null or any other type gives false.
            return (obj as GroupIdentifier)?.Equals(this) == true;
        }

        /// <summary>
        /// Perform comparison only be based on the identifier in order to match a <see cref="GroupIdentifier"/>
        /// with a possible different <see cref="ProgrammingIndex"/>.
        /// </summary>
        /// <param name="other">The identifier to compare to this one.</param>
        /// <returns>Returns wether supplied <see cref="GroupIdentifier"/> is equal to this one.</returns>
        public bool Equals(GroupIdentifier other)
        {
            // Do not compare programming index in order to be able to match identifiers
            // with different programming index!
            return Identifier == other.Identifier;
        }

        /// <summary>
        /// Getter for hash code.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // unchecked lets identifiers above int.MaxValue wrap to negative hash codes instead of
            // throwing.
            return unchecked((int)Identifier);
        }

        public override string ToString()
        {
            return $"ID: {Identifier}, index: {ProgrammingIndex}";
        }
    }
}
