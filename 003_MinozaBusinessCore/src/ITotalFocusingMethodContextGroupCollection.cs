/*
 * Obsolete observable map from uint key to total focusing method group, with a Swap method that
 * takes a source group and a new group.
 */
namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Collections;
    using System;

    [Obsolete("TFM group is now merged with others, use IContextGroupList instead")]
    public interface ITotalFocusingMethodContextGroupCollection : IObservableDictionary<uint, ITotalFocusingMethodContextGroup>
    {
        void Swap(ITotalFocusingMethodContextGroup sourceGroup, ITotalFocusingMethodContextGroup newGroup);        
    }
}
