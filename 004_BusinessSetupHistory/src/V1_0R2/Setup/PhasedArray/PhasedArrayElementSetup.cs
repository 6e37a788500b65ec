using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    /// <summary>
    /// Activation physique de l'élément.
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// Indication sur l’état d’activation de l’élément au niveau électronique.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Numéro de l'élément.
        /// </summary>
        public int Number;

        /// <summary>
        /// Index primaire de l’élément.
        /// </summary>
        /// <remarks>
        /// Note: Utiliser pour effectuer la mise au point.
        /// </remarks>
        public int PrimaryIndex;

        /// <summary>
        /// Index secondaire de l’élément.
        /// </summary>
        /// <remarks>
        /// Note: Utiliser pour compiler les images.
        /// </remarks>
        public int SecondaryIndex;

        /// <inheritdoc />
        public bool Equals(PhasedArrayElementSetup other)
        {
            // This == calls the overloaded operator below. With a null other, it reaches
            // object.Equals(other, null) and returns without coming back here.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields compare exactly, so renumbering or re-indexing an element counts as
            // a change.
            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var item = obj as PhasedArrayElementSetup;
            // item != null also goes through the overloaded operator, which handles null without
            // recursing.
            return item != null && Equals(item);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        /// <inheritdoc />
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // The is null checks bypass this operator, so a null operand cannot recurse into it.
            // object.Equals then gives true only when both operands are null.
            if (element1 is null || element2 is null)
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        /// <inheritdoc />
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Kept as the exact negation of ==, with the same null handling.
            if (element1 is null || element2 is null)
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
