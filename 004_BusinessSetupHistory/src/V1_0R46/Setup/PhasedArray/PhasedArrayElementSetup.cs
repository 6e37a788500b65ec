using System;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
    /// <summary>
    /// Element of a layout axis
    /// </summary>
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        /// <summary>
        /// Whether the element is enabled.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// The element number as filled by the user in the probe editor (from 1 to Probe.Elements.Length)
        /// </summary>
        public int Number;

        /// <summary>
        /// The index in the elements list of the primary transducer
        /// </summary>
        public int PrimaryIndex;

        /// <summary>
        /// The index in the elements list of the secondary transducer
        /// </summary>
        public int SecondaryIndex;

        public bool Equals( PhasedArrayElementSetup other )
        {
            if( other is null )
            {
                return false; // Only the same type is equal => No need to test further
            }

            if( ReferenceEquals( this, other ) )
            {
                return true; // same reference is the same object => No need to test further
            }

            // All four fields compare exactly. A disabled element never equals an enabled one,
            // even with the same number and indices.
            return Enabled.Equals( other.Enabled ) &&
                         Number.Equals( other.Number ) &&
                         PrimaryIndex.Equals( other.PrimaryIndex ) &&
                         SecondaryIndex.Equals( other.SecondaryIndex );
        }

        public override bool Equals( object obj )
        {
            PhasedArrayElementSetup otherInMemory = obj as PhasedArrayElementSetup;
            return otherInMemory != null && Equals( otherInMemory );
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                hash = ( hash * 397 ) ^ Number.GetHashCode();
                hash = ( hash * 397 ) ^ PrimaryIndex.GetHashCode();
                hash = ( hash * 397 ) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// The operands are tested with ReferenceEquals because using == on them here would call
        /// this operator again.
        /// </summary>
        public static bool operator ==( PhasedArrayElementSetup element1, PhasedArrayElementSetup element2 )
        {
            Boolean isOthrInMemoryObject1 = ( Object.ReferenceEquals( element1, null ) );
            Boolean isOthrInMemoryObject2 = ( Object.ReferenceEquals( element2, null ) );

            if( isOthrInMemoryObject1 || isOthrInMemoryObject2 )
            {
                // When at least one side is null, object.Equals returns true only if both are
                // null.
                return Object.Equals( element1, element2 );
            }
            else
            {
                // Both sides are non-null here, so the typed Equals does the field comparison.
                return element1.Equals( element2 );
            }
        }

        /// <summary>
        /// Kept as the exact negation of ==, including both null cases.
        /// </summary>
        public static bool operator !=( PhasedArrayElementSetup element1, PhasedArrayElementSetup element2 )
        {
            Boolean isOthrInMemoryObject1 = ( Object.ReferenceEquals( element1, null ) );
            Boolean isOthrInMemoryObject2 = ( Object.ReferenceEquals( element2, null ) );

            if( isOthrInMemoryObject1 || isOthrInMemoryObject2 )
            {
                return !Object.Equals( element1, element2 );
            }
            else
            {
                return !element1.Equals( element2 );
            }
        }
    }
}
