using System.Collections;
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.DataAbstraction.RAWCycleDataFile
{
    interface InternalPositionEnumerator : IEnumerator<Position>
    {
        /// <summary>
        /// Check wether this enumerator instance is actively in use through reference to Dispose or IncrementReferenceCount
        /// </summary>
        bool IsInUse();

        /// <summary>
        /// Pair every call with DecrementReferenceCount so that IsInUse can later report the
        /// enumerator as released.
        /// </summary>
        void IncrementReferenceCount();

        void DecrementReferenceCount();
    }
}
