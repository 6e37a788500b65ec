/*
 * Carries an id change as its old and new values, both fixed after construction because their
 * setters are private; a copy constructor duplicates another instance's values and rejects null.
 */
using System;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class SwappableIdEventArgs : EventArgs
    {
        public uint OldId { get; private set; }
        public uint NewId { get; private set; }
        public SwappableIdEventArgs(uint oldId, uint newId)
        {
            OldId = oldId;
            NewId = newId;
        }

        public SwappableIdEventArgs(SwappableIdEventArgs other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            OldId = other.OldId;
            NewId = other.NewId;
        }
    }
}
