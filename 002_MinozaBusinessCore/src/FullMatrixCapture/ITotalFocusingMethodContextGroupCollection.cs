/*
 * Observable dictionary of TFM context groups keyed by uint, extended with Swap to replace one
 * group with another.
 */
using System;
using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    [Obsolete("TFM group is now merged with others, use IContextGroupList instead")]
    public interface ITotalFocusingMethodContextGroupCollection : IObservableDictionary<uint, ITotalFocusingMethodContextGroup>
    {
        void Swap(ITotalFocusingMethodContextGroup sourceGroup, ITotalFocusingMethodContextGroup newGroup);
    }
}
