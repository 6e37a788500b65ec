using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup for the least calibrated area, i.e. regions of space that are near the uncalibrated surface but not in the identified no-inspection areas
    /// (determined by <code>LimitedInspectionAreaSetup</code> in <code>TotalFocusingMethodComputationZoneSetup</code>).
    /// </summary>
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        /// <summary>
        /// The rectangles defining the area.
        /// </summary>
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

        public UncalibratedAreaSetup Clone()
        {
            // Each rectangle is cloned into a new list, so the clone shares no rectangle with this
            // area. Rectangles must be non-null here, since Select throws on null.
            return new UncalibratedAreaSetup
            {
                Rectangles = Rectangles.Select( r => r.Clone() ).ToList()
            };
        }

        #region Equality

        public bool Equals( UncalibratedAreaSetup other )
        {
            if( other is null ) 
                return false;
            
            if( ReferenceEquals( this, other ) ) 
                return true;
            
            return AreRectanglesEqual( Rectangles, other.Rectangles );
        }

        public override bool Equals( object obj )
        {
            // The as-cast turns a null or foreign object into null, which the typed Equals
            // rejects.
            return Equals( obj as UncalibratedAreaSetup );
        }

        public override int GetHashCode()
        {
            // Every instance gets the same hash, so the hash can never disagree with Equals.
            return 0;
        }

        private static bool AreRectanglesEqual( IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second )
        {
            // Two null lists count as equal and one null list as different. Otherwise the
            // rectangles must match pairwise, in order.
            if( first == null && second == null )
            {
                return true;
            }
            
            if( first == null || second == null )
            {
                return false;
            }

            return first.SequenceEqual( second );
        }

        #endregion
    }
}
