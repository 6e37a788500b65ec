/*
 * Extends a position enumerator with a reference count and a check of whether it is in use.
 */
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile;

internal interface InternalPositionEnumerator : IEnumerator<Position>
{
    bool IsInUse();
    void IncrementReferenceCount();
    void DecrementReferenceCount();
}
